using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业活动辨识参与人员表
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_USER : MesEntityBase
    {

        /// <summary>
        /// 作业任务识别
        /// </summary>
        public Guid? JOBTASK_IDENTIFY_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 处理状态
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// 是否第一个
        /// </summary>
        public bool IS_FIRST { get; set; }
    }
}
