using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【审批角色】
    /// </summary>
    public class T_PF_APPROVAL_ROLE : MesEntityBase
    {
        public string NAME { get; set; }
    }
}
