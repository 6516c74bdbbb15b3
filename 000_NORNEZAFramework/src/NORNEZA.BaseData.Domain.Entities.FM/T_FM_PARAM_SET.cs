using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_PARAM_SET】
    /// </summary>
    public class T_FM_PARAM_SET : MesEntityBase
    {
    }
}
