using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE_DETAIL】
    /// 审批明细
    /// </summary>
    public class T_PF_APPROVE_DETAIL : MesEntityBase
    {
    }
}
