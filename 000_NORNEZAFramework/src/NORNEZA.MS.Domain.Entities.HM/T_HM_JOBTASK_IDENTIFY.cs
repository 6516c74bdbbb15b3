using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_JOBTASK_IDENTIFY
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY : MesEntityBase
    {

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public FOPreMeetingStatusEnum IS_PUBLISH { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        [ForeignKey(nameof(CREATER_ID))]
        public T_FM_USER Nav_CreateUser { get; set; }

        /// <summary>
        /// 保存方式（SaveAndNotify 保存并通知）
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// 驳回意见
        /// </summary>
        [NotMapped]
        public string CONTEXT { get; set; }

        /// <summary>
        /// 审批明细
        /// </summary>
        [NotMapped]
        public List<T_PF_APPROVE_DETAIL> Nav_ApproveDetails { get; set; }

        /// <summary>
        /// 完成日期
        /// </summary>
        public DateTime? COMPLETE_DATE { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public List<T_HM_JOBTASK_IDENTIFY_DETAIL> Nav_Details { get; set; }

        /// <summary>
        /// 辨识人员
        /// </summary>
        public List<T_HM_JOBTASK_IDENTIFY_USER> Nav_IdentifyUser { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_HM_JOBTASK_IDENTIFY_FILE> Nav_Files { get; set; }
    }
}
