using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SC.BI
{
    /// <summary>
    /// 【T_BI_FORM_RUN_ANALYSIS】
    /// </summary>
    public class T_BI_FORM_RUN_ANALYSIS : MesEntityBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// 模块名称
        /// </summary>
        public string MOUDLE_NAME { get; set; }

        /// <summary>
        /// 表单名称
        /// </summary>
        public string FORM_NAME { get; set; }

        /// <summary>
        /// 总数
        /// </summary>
        public int TOTAL_QTY { get; set; }

        /// <summary>
        /// 完成数
        /// </summary>
        public int FINISH_QTY { get; set; }

        /// <summary>
        /// 超期完成数
        /// </summary>
        public int OVER_FINISH_QTY { get; set; }

        /// <summary>
        /// 未完成数
        /// </summary>
        public int UNFINISH_QTY { get; set; }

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
