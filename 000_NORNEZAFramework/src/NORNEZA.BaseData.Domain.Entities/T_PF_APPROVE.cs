using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_APPROVE
    /// </summary>
    public class T_PF_APPROVE : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// APPROVE_CODE
        /// </summary>
        public string APPROVE_CODE { get; set; }

        /// <summary>
        /// APPROVE_STATUS
        /// </summary>
        public int APPROVE_STATUS { get; set; }

        /// <summary>
        /// APPROVE_TEMP_ID
        /// </summary>
        public Guid? APPROVE_TEMP_ID { get; set; }

        /// <summary>
        /// CALLBACK_INTERFACE
        /// </summary>
        public string CALLBACK_INTERFACE { get; set; }

        /// <summary>
        /// REJECT_INTERFACE
        /// </summary>
        public string REJECT_INTERFACE { get; set; }

        /// <summary>
        /// DATA_ID
        /// </summary>
        public Guid DATA_ID { get; set; }

        /// <summary>
        /// PARAM
        /// </summary>
        public string PARAM { get; set; }

        /// <summary>
        /// Nav_ApproveDetails
        /// </summary>
        public List<T_PF_APPROVE_DETAIL> Nav_ApproveDetails { get; set; }

        /// <summary>
        /// CurrentNode
        /// </summary>
        [NotMapped]
        public T_PF_APPROVE_DETAIL CurrentNode { get; set; }

        /// <summary>
        /// 选择的下一节点审批人（请求参数）
        /// </summary>
        [NotMapped]
        public Guid? APPROVE_USER_ID { get; set; }



        /// <summary>
        /// TABLE_CODE
        /// </summary>
        public string TABLE_CODE { get; set; }



        /// <summary>
        /// REMARK
        /// </summary>
        public string REMARK { get; set; }

        /// <summary>
        /// APPROVE_DEPARTMENT_ID
        /// </summary>
        public Guid? APPROVE_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 是否取消
        /// </summary>
        public bool ISCANCEL { get; set; }
    }
}
