using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_USER : MesEntityBase
    {

        /// <summary>
        /// 作业任务分析
        /// </summary>
        public Guid? OPERATION_TASK_DISTINGUISH_ANALYZE_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid USER_ID { get; set; }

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
