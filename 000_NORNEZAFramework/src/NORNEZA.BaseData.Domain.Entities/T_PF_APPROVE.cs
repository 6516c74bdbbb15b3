using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 审批流表
    /// </summary>
    public class T_PF_APPROVE : MesEntityBase
    {
    }
}
