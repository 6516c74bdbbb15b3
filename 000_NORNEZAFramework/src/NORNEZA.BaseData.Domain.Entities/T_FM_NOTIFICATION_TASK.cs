using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_FM_NOTIFICATION_TASK】
    /// </summary>
    public class T_FM_NOTIFICATION_TASK : MesEntityBase
    {
        /// <summary>
        /// 通知标题
        /// </summary>
        public string NOTICE_TITLE { get; set; }

        /// <summary>
        /// 通知类型
        /// </summary>
        public int NOTICE_TYPE { get; set; }

        /// <summary>
        /// 通知状态
        /// </summary>
        public int NOTICE_STATUS { get; set; }

        /// <summary>
        /// 接收人
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 接收人名称
        /// </summary>
        public string USER_NAME { get; set; }

        /// <summary>
        /// 来源数据
        /// </summary>
        public Guid? SOURCE_DATA_ID { get; set; }

        /// <summary>
        /// 来源表单编码
        /// </summary>
        public string SOURCE_FORMCODE { get; set; }

        /// <summary>
        /// 任务执行日
        /// </summary>
        public DateTime? TASK_DT { get; set; }

        /// <summary>
        /// 任务开始日期
        /// </summary>
        public DateTime TASK_STARTDT { get; set; }

        /// <summary>
        /// 任务截止日期
        /// </summary>
        public DateTime TASK_ENDDT { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        public string DEPARTMENT_NAME { get; set; }

        /// <summary>
        /// 车间
        /// </summary>
        public Guid? SHOP_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 部门级
        /// </summary>
        public Guid? DEPT_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 班组
        /// </summary>
        public Guid? CLASS_DEPARTMENT_ID { get; set; }
    }
}
