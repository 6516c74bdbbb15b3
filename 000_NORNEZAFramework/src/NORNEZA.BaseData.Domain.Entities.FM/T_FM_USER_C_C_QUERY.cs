/*
 * A user's saved query for a page form, holding its fields and groups and optionally marked as the
 * default.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_C_C_QUERY】
    /// </summary>
    public class T_FM_USER_C_C_QUERY : MesEntityBase
    {
        public bool IS_DEFAULT { get; set; }

        /// <summary>
        /// Fields and groups point back through their USER_C_C_QUERY_ID keys.
        /// </summary>
        public List<T_FM_USER_C_C_QUERY_FIELD> Nav_Fields { get; set; }

        public List<T_FM_USER_C_C_QUERY_GROUP> Nav_Groups { get; set; }

        public Guid PAGE_FORM_ID { get; set; }

        public string TITLE { get; set; }

        /// <summary>
        /// Nullable, so a query may exist without a custom config.
        /// </summary>
        public Guid? USER_CUSTOM_CONFIG_ID { get; set; }
    }
}
