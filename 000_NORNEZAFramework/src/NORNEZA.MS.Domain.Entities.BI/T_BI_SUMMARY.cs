using static NORNEZA.MS.Domain.Enums.BI.BIEnums;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.BI
{
    /// <summary>
    /// 【T_BI_SUMMARY】
    /// </summary>
    public class T_BI_SUMMARY : MesEntityBase
    {
        /// <summary>
        /// 统计编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 生产单元
        /// </summary>
        public BSMineTypeEnum MineType { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// 分区
        /// </summary>
        public int PART { get; set; }

        /// <summary>
        /// 数量1
        /// </summary>
        public int Count1 { get; set; }

        /// <summary>
        /// 数量2
        /// </summary>
        public int Count2 { get; set; }

        /// <summary>
        /// 数量3
        /// </summary>
        public int Count3 { get; set; }

        /// <summary>
        /// 数量4
        /// </summary>
        public int Count4 { get; set; }

        /// <summary>
        /// 参数7
        /// </summary>
        public string Parameter7 { get; set; }

        /// <summary>
        /// 参数8
        /// </summary>
        public string Parameter8 { get; set; }

        /// <summary>
        /// 时间类型
        /// </summary>
        public FilterTimeType TimeType { get; set; }
    }
}
