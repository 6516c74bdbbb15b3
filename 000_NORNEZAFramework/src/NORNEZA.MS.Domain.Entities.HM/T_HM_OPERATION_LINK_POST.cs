using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 【T_HM_OPERATION_LINK_POST】
    /// </summary>
    public class T_HM_OPERATION_LINK_POST : MesEntityBase
    {
    }
}
