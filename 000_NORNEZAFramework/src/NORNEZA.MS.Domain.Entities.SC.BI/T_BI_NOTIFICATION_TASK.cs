using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SC.BI
{
    /// <summary>
    /// 【T_BI_NOTIFICATION_TASK】
    /// </summary>
    public class T_BI_NOTIFICATION_TASK : MesEntityBase
    {
        /// <summary>
        /// 模块名称
        /// </summary>
        public string MOUDLE_NAME { get; set; }

        /// <summary>
        /// 通知状态
        /// </summary>
        public int NOTICE_STATUS { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime? CREATE_DATE { get; set; }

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
