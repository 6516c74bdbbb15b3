using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.PF
{
    /// <summary>
    /// 【T_PF_APPROVAL_ROLE】
    /// </summary>
    public class T_PF_APPROVAL_ROLE : MesEntityBase
    {
        public string NAME { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 部门层级
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }


        /// <summary>
        /// Nav_ApproveDeparts
        /// </summary>
        public List<NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT> Nav_ApproveDeparts { get; set; }
    }
}
