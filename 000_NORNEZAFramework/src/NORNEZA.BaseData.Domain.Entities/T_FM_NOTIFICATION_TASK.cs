using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_FM_NOTIFICATION_TASK】
    /// </summary>
    public class T_FM_NOTIFICATION_TASK : MesEntityBase
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string NOTICE_TITLE { get; set; }


        /// <summary>
        /// 类型：2、7 为消息，其余为待办
        /// </summary>
        public int NOTICE_TYPE { get; set; }


        /// <summary>
        /// 状态：0 待办
        /// </summary>
        public int NOTICE_STATUS { get; set; }


        /// <summary>
        /// 处理人
        /// </summary>
        public Guid USER_ID { get; set; }


        /// <summary>
        /// 处理人姓名
        /// </summary>
        public string USER_NAME { get; set; }


        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime TASK_STARTDT { get; set; }


        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime TASK_ENDDT { get; set; }


        /// <summary>
        /// 处理时间
        /// </summary>
        public DateTime? TASK_DT { get; set; }


        /// <summary>
        /// 来源表单编码
        /// </summary>
        public string SOURCE_FORMCODE { get; set; }


        /// <summary>
        /// 来源数据
        /// </summary>
        public Guid? SOURCE_DATA_ID { get; set; }


        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime? SENDTIME { get; set; }


        /// <summary>
        /// 表单图标
        /// </summary>
        [NotMapped]
        public string ICON { get; set; }


        /// <summary>
        /// 是否超期
        /// </summary>
        [NotMapped]
        public string OVER_TIME { get; set; }

        /// <summary>
        /// 审批角色
        /// </summary>
        public Guid? POST_ROLE_ID { get; set; }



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
        /// 是否取消
        /// </summary>
        public bool ISCANCEL { get; set; }
    }
}
