using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Entities.BI;

namespace NORNEZA.SC.WebApi.Controllers.Api.BI
{
    /// <summary>
    /// 首页统计：隐患问题类别、隐患整改、安全检查
    /// </summary>
    public interface IBIHomeService
    {
        /// <summary>
        /// 本年各单位的隐患问题类别（前五类，按全部单位的数量排名；行按单位、排名排序）
        /// </summary>
        IEnumerable<T_BI_HOME_BSRISKREASON> GetHomeReasons(Guid? orgId, List<T_FM_DEPARTMENT> departments);

        /// <summary>
        /// 各单位近 monthCount+1 个月的隐患整改（按单位、整改类型、年月排序，本月在每组最后）；
        /// 未给单位时取该类型的单位
        /// </summary>
        IEnumerable<T_BI_HOME_BSRISKREASON> GetHomeCorrect(Guid? orgId, List<T_FM_DEPARTMENT> departments, int monthCount, FMDepartmentType? departmentType = null);

        /// <summary>
        /// 本年各单位的隐患整改（按单位排序）
        /// </summary>
        IEnumerable<T_BI_HOME_BSRISKREASON> GetHomeCorrectYear(Guid? orgId, List<T_FM_DEPARTMENT> departments);

        /// <summary>
        /// 各单位近 monthCount+1 个月各检查类型的检查次数
        /// </summary>
        IEnumerable<T_BI_HOME_BSRISKREASON> GetHomeCheckCountMonth(Guid? orgId, List<T_FM_DEPARTMENT> departments, int monthCount);
    }
}
