using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_TASK_USER
    /// </summary>
    public class T_HM_RISK_TASK_USER : MesEntityBase
    {

        /// <summary>
        /// 任务明细
        /// </summary>
        public Guid? TASK_DETAIL_ID { get; set; }

        /// <summary>
        /// 任务明细
        /// </summary>
        public T_HM_RISK_TASK_DETAIL Nav_Task_Detail { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int ROW_NO { get; set; }

        /// <summary>
        /// 处理状态
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}
