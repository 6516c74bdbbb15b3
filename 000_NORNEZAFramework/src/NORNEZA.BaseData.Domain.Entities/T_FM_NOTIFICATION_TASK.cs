using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【待办消息】
    /// </summary>
    public class T_FM_NOTIFICATION_TASK : MesEntityBase
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string NOTICE_TITLE { get; set; }

        /// <summary>
        /// 处理人
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 处理人姓名
        /// </summary>
        public string USER_NAME { get; set; }

        /// <summary>
        /// 审批角色
        /// </summary>
        public Guid? POST_ROLE_ID { get; set; }

        /// <summary>
        /// 状态：0 未处理，1 已处理
        /// </summary>
        public int NOTICE_STATUS { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int NOTICE_TYPE { get; set; }

        /// <summary>
        /// 业务数据
        /// </summary>
        public Guid? SOURCE_DATA_ID { get; set; }

        /// <summary>
        /// 业务表单编号
        /// </summary>
        public string SOURCE_FORMCODE { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? TASK_STARTDT { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime? TASK_ENDDT { get; set; }

        /// <summary>
        /// 办结时间
        /// </summary>
        public DateTime? TASK_DT { get; set; }
    }
}
