using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SC.BI
{
    /// <summary>
    /// 【T_BI_NOTIFICATION_TASK_NEW】
    /// </summary>
    public class T_BI_NOTIFICATION_TASK_NEW : MesEntityBase
    {
        /// <summary>
        /// 模块名称
        /// </summary>
        public string MOUDLE_NAME { get; set; }

        /// <summary>
        /// 来源表单编码
        /// </summary>
        public string SOURCE_FORMCODE { get; set; }

        /// <summary>
        /// 通知状态
        /// </summary>
        public int NOTICE_STATUS { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CREATE_DATE { get; set; }

        /// <summary>
        /// 接收人
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 接收人名称
        /// </summary>
        public string USER_NAME { get; set; }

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

        /// <summary>
        /// 通知类型
        /// </summary>
        public int NOTICE_TYPE { get; set; }

        /// <summary>
        /// 发送通知时间
        /// </summary>
        public DateTime? SEND_NOTICE { get; set; }

        /// <summary>
        /// 部门路径
        /// </summary>
        public string DEPT_DEPARTMENT_PATH { get; set; }
    }
}
