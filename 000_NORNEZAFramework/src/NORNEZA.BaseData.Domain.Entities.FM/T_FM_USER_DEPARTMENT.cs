using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_USER_DEPARTMENT】
    /// </summary>
    public class T_FM_USER_DEPARTMENT : MesEntityBase
    {
    }
}
