using static NORNEZA.MS.Domain.Enums.BI.BIEnums;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.BI
{
    /// <summary>
    /// 【T_BI_BSSAFECHECK】
    /// </summary>
    public class T_BI_BSSAFECHECK : MesEntityBase
    {

        /// <summary>
        /// 时间类型
        /// </summary>
        public FilterTimeType TimeType { get; set; }

        /// <summary>
        /// 生产单元
        /// </summary>
        public BSMineTypeEnum MineType { get; set; }

        /// <summary>
        /// 班组名称
        /// </summary>
        public string TEAMNAME { get; set; }
    }
}
