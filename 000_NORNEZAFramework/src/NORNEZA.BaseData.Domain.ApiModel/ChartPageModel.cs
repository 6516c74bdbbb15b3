using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 图表页面配置
    /// </summary>
    public class ChartPageModel
    {
        /// <summary>
        /// 表单
        /// </summary>
        public T_PF_FORM Nav_PageForm { get; set; }

        /// <summary>
        /// 表单的图表（各带参数）
        /// </summary>
        public IEnumerable<T_PF_PAGE_CHART> Nav_PageCharts { get; set; }
    }
}
