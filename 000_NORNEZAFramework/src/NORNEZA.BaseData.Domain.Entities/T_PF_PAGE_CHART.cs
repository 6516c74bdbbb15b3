/*
 * Entity for one chart on a page form, tagged with RedisKey on PAGE_FORM_ID, holding its label,
 * child T_PF_PAGE_CHART_PARAM rows linked back by PAGE_CHART_ID, and its template source row.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_CHART
    /// </summary>
    [RedisKey(nameof(PAGE_FORM_ID))]
    public class T_PF_PAGE_CHART : MesEntityBase
    {
        public string LABEL { get; set; }

        /// <summary>
        /// Nullable owning form ID; the RedisKey attribute names this property.
        /// </summary>
        public Guid? PAGE_FORM_ID { get; set; }

        /// <summary>
        /// 图表参数
        /// </summary>
        public List<T_PF_PAGE_CHART_PARAM> Nav_Params { get; set; }

    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
