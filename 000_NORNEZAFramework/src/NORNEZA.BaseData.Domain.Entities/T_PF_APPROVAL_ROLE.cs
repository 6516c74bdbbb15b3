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
    }
}
