using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_JOB】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_JOB : MesEntityBase
    {
        /// <summary>
        /// 审批层级
        /// </summary>
        public int AUDIT_LEVEL { get; set; }
    }
}
