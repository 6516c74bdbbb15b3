using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_FM_NOTIFICATION_TASK】
    /// 通知任务（待办）
    /// </summary>
    public class T_FM_NOTIFICATION_TASK : MesEntityBase
    {
        /// <summary>
        /// 来源数据
        /// </summary>
        public Guid? SOURCE_DATA_ID { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string NOTICE_TITLE { get; set; }

        /// <summary>
        /// 接收人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 接收人姓名
        /// </summary>
        public string USER_NAME { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? TASK_STARTDT { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime? TASK_ENDDT { get; set; }

        /// <summary>
        /// 办理时间
        /// </summary>
        public DateTime? TASK_DT { get; set; }

        /// <summary>
        /// 状态（0 未办理 1 已办理 2 超过期限）
        /// </summary>
        public int NOTICE_STATUS { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int NOTICE_TYPE { get; set; }

        /// <summary>
        /// 来源表单
        /// </summary>
        public string SOURCE_FORMCODE { get; set; }
    }
}
