using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_NOTICE_RELEASE
    /// </summary>
    public class T_HM_NOTICE_RELEASE : MesEntityBase
    {

        /// <summary>
        /// 评价计划
        /// </summary>
        public Guid? PLAN_ID { get; set; }

        /// <summary>
        /// 发布人
        /// </summary>
        public Guid? RELEASE_USER_ID { get; set; }

        /// <summary>
        /// 发布部门
        /// </summary>
        public Guid? RELEAS_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 发布状态
        /// </summary>
        public FOPreMeetingStatusEnum RELEASE_STATUS { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_HM_NOTICE_RELEASE_FILE> Nav_Files { get; set; }

        /// <summary>
        /// 发布范围
        /// </summary>
        public List<T_HM_NOTICE_RELEASE_DEPARTMENT> Nav_ReleaseRange { get; set; }

        /// <summary>
        /// 保存方式
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// 通知名称
        /// </summary>
        public string NOTICE_NAME { get; set; }
    }
}
