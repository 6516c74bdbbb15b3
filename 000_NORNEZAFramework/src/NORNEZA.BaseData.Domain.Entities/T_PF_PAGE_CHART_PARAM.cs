using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_CHART_PARAM
    /// </summary>
    public class T_PF_PAGE_CHART_PARAM : MesEntityBase
    {
        /// <summary>
        /// 图表
        /// </summary>
        public Guid PAGE_CHART_ID { get; set; }


        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
