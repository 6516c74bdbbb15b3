using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.BI
{
    /// <summary>
    /// 【T_BI_BSCHECKTYPE_YEAR】
    /// </summary>
    public class T_BI_BSCHECKTYPE_YEAR : MesEntityBase
    {
        /// <summary>
        /// 生产单元
        /// </summary>
        public BSMineTypeEnum MineType { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public int YEAR { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public int MONTH { get; set; }

        /// <summary>
        /// 检查总数
        /// </summary>
        public int ALLCOUNT { get; set; }

        /// <summary>
        /// 按时完成数
        /// </summary>
        public int INTTIMECOUNT { get; set; }

        /// <summary>
        /// 超时完成数
        /// </summary>
        public int OUTTIMECOUNT { get; set; }

        /// <summary>
        /// 未完成数
        /// </summary>
        public int NOTFINISHCOUN { get; set; }

        /// <summary>
        /// 完成率
        /// </summary>
        public decimal FINISHPERCENT { get; set; }
    }
}
