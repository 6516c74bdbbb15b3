/*
 * Entity for one table on a page form; it derives from TreeEntityBase over its own type and is
 * tagged with RedisKey on PAGE_FORM_ID. T_PF_PAGE_TABLE_PANEL and T_PF_TABLE_PARAMS rows point
 * back to it through PAGE_TABLE_ID.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_TABLE
    /// </summary>
    [RedisKey(nameof(PAGE_FORM_ID))]
    public class T_PF_PAGE_TABLE : TreeEntityBase<T_PF_PAGE_TABLE>
    {
        public string CODE { get; set; }

        public string LABEL_NAME { get; set; }

        /// <summary>
        /// Sequence number, like NUM on the panel entities.
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// Nullable owning form ID, named by the RedisKey attribute.
        /// </summary>
        public Guid? PAGE_FORM_ID { get; set; }

        /// <summary>
        /// Declared here as well as the tree base class.
        /// </summary>
        public Guid? PARENT_ID { get; set; }

        /// <summary>
        /// PARAM_SCHEME_ID
        /// </summary>
        public Guid? PARAM_SCHEME_ID { get; set; }

        /// <summary>
        /// 数据表名
        /// </summary>
        public string DATA_TABLE { get; set; }

        /// <summary>
        /// 表名
        /// </summary>
        public string TABLE_NAME { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
