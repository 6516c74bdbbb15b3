using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.BI
{
    /// <summary>
    /// 【T_BI_BSSAFECHECKTYPE_YEAR】
    /// </summary>
    public class T_BI_BSSAFECHECKTYPE_YEAR : MesEntityBase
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
        /// 行号
        /// </summary>
        public int ROW_NO { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 一月
        /// </summary>
        public int? COUNTJANUARY { get; set; }

        /// <summary>
        /// 二月
        /// </summary>
        public int? COUNTFEBRUARY { get; set; }

        /// <summary>
        /// 三月
        /// </summary>
        public int? COUNTMARCH { get; set; }

        /// <summary>
        /// 四月
        /// </summary>
        public int? COUNTAPRIL { get; set; }

        /// <summary>
        /// 五月
        /// </summary>
        public int? COUNTMAY { get; set; }

        /// <summary>
        /// 六月
        /// </summary>
        public int? COUNTJUNE { get; set; }

        /// <summary>
        /// 七月
        /// </summary>
        public int? COUNTJULY { get; set; }

        /// <summary>
        /// 八月
        /// </summary>
        public int? COUNTAUGUST { get; set; }

        /// <summary>
        /// 九月
        /// </summary>
        public int? COUNTSEPTEMBER { get; set; }

        /// <summary>
        /// 十月
        /// </summary>
        public int? COUNTOCTOBER { get; set; }

        /// <summary>
        /// 十一月
        /// </summary>
        public int? COUNTNOVEMBER { get; set; }

        /// <summary>
        /// 十二月
        /// </summary>
        public int? COUNTDECEMBER { get; set; }

        /// <summary>
        /// 合计
        /// </summary>
        public int? COUNTTOTAL { get; set; }
    }
}
