using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_USER_PRODUCTION_UNIT_SET】
    /// </summary>
    public class T_FM_USER_PRODUCTION_UNIT_SET : MesEntityBase
    {
    }
}
