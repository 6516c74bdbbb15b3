using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.PF
{
    /// <summary>
    /// 【审批角色】
    /// </summary>
    public class T_PF_APPROVAL_ROLE : MesEntityBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }
    }
}
