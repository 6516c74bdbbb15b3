using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_APPROVAL_ROLE
    /// </summary>
    public class T_PF_APPROVAL_ROLE : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }


        /// <summary>
        /// 部门类型
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }


        /// <summary>
        /// Nav_ApproveDeparts
        /// </summary>
        public List<NORNEZA.BaseData.Domain.Entities.PF.T_PF_APPROVE_ROLE_DEPARTMENT> Nav_ApproveDeparts { get; set; }
    }
}
