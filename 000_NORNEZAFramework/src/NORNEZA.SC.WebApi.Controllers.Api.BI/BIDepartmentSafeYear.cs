using NORNEZA.MS.Domain.Entities.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    /// <summary>
    /// 单位内全年安全考核
    /// </summary>
    public class BIDepartmentSafeYear
    {
        /// <summary>
        /// 本年各生产单元检查按月（末行合计）
        /// </summary>
        public List<T_BI_BSSAFECHECKTYPE_YEAR> listSafeCheckTypeYear { get; set; }

        /// <summary>
        /// 汇总
        /// </summary>
        public List<T_BI_SUMMARY> listSummary { get; set; }

        /// <summary>
        /// 近十二个月检查类型
        /// </summary>
        public List<T_BI_BSCHECKTYPE_YEAR> listCheckTypeYear { get; set; }
    }
}
