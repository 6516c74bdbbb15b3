using NORNEZA.MS.Domain.Entities.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    /// <summary>
    /// 全年安全检查统计
    /// </summary>
    public class BISafeYear
    {
        /// <summary>
        /// 单位名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 本年各类检查按月（末行合计）
        /// </summary>
        public List<T_BI_BSSAFECHECK_YEAR> listSafeCheckYear { get; set; }

        /// <summary>
        /// 本年各单位汇总
        /// </summary>
        public List<T_BI_SUMMARY> listSummary { get; set; }

        /// <summary>
        /// 近十二个月检查类型
        /// </summary>
        public List<T_BI_BSCHECKTYPE_YEAR> listCheckTypeYear { get; set; }
    }
}
