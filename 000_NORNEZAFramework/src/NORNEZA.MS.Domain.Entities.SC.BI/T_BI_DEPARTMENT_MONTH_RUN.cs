using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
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

        /// <summary>
        /// 班组名称
        /// </summary>
        public string TEAM_NAME { get; set; }

        /// <summary>
        /// 班前当班数
        /// </summary>
        public int TB_DUTY_COUNT { get; set; }

        /// <summary>
        /// 班前交接班数
        /// </summary>
        public int TB_APPROACH_COUNT { get; set; }

        /// <summary>
        /// 交接班数
        /// </summary>
        public int APPROACH_COUNT { get; set; }

        /// <summary>
        /// 一般作业数
        /// </summary>
        public int NORMAL_COUNT { get; set; }

        /// <summary>
        /// 岗位当班数
        /// </summary>
        public int POST_COUNT { get; set; }

        /// <summary>
        /// 许可作业数
        /// </summary>
        public int LICENSE_COUNT { get; set; }

        /// <summary>
        /// 隐患数
        /// </summary>
        public int HIDDEN_COUNT { get; set; }

        /// <summary>
        /// 隐患处理数
        /// </summary>
        public int HIDDEN_HANDLE_COUNT { get; set; }

        /// <summary>
        /// 岗位与许可作业完成率
        /// </summary>
        public string POST_LICENSE_FINISH_RATE { get; set; }

        /// <summary>
        /// 巡视率
        /// </summary>
        public string PATROL_RATE { get; set; }

        /// <summary>
        /// 及时率
        /// </summary>
        public string PROMPT_RATE { get; set; }

        /// <summary>
        /// 处理率
        /// </summary>
        public string HANDLERATE { get; set; }
    }
}
