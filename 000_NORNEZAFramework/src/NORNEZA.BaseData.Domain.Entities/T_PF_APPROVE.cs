using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE】
    /// 审批流表
    /// </summary>
    public class T_PF_APPROVE : MesEntityBase
    {
    }
}
