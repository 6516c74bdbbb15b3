using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SC.BI
{
    /// <summary>
    /// 【T_BI_DEPARTMENT_MONTH_RUN】
    /// </summary>
    public class T_BI_DEPARTMENT_MONTH_RUN : MesEntityBase
    {
        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        public string DEPARTMENT_NAME { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public DateTime MONTH { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public string MONTHStr { get; set; }

        /// <summary>
        /// 总数
        /// </summary>
        public int TOTAL_QTY { get; set; }

        /// <summary>
        /// 完成率
        /// </summary>
        public string FINISH_RATE { get; set; }

        /// <summary>
        /// 按时完成率
        /// </summary>
        public string NORMAL_FINISH_RATE { get; set; }
    }
}
