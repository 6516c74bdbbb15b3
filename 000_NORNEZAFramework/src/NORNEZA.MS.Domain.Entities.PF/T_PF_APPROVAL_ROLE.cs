using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.PF
{
    /// <summary>
    /// 【T_PF_APPROVAL_ROLE】
    /// </summary>
    public class T_PF_APPROVAL_ROLE : MesEntityBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }
    }
}
