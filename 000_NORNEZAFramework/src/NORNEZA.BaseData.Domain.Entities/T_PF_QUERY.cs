/*
 * Entity for one query field, grouped under a T_PF_FORM_QUERY through PAGE_FORM_QUERY_ID, which
 * the RedisKey attribute names and Nav_Querys uses as its foreign key; it also keeps a nullable
 * form ID and its template source row.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_QUERY
    /// </summary>
    [RedisKey(nameof(PAGE_FORM_QUERY_ID))]
    public class T_PF_QUERY : MesEntityBase
    {
        /// <summary>
        /// PAGE_FORM_QUERY_ID
        /// </summary>
        public Guid? PAGE_FORM_QUERY_ID { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }


        /// <summary>
        /// Plain int; the values it takes are not defined in this entity.
        /// </summary>
        public int DATA_TYPE { get; set; }


        public string ENUM_NAME { get; set; }


        /// <summary>
        /// Distinct from PAGE_FORM_QUERY_ID, which is the key that RedisKey and Nav_Querys use.
        /// </summary>
        public Guid? FORM_QUERY_ID { get; set; }


        public string LABEL { get; set; }


        /// <summary>
        /// Order number; the parent T_PF_FORM_QUERY carries its own NUM.
        /// </summary>
        public int NUM { get; set; }


        public string QUERY_NAME { get; set; }


        /// <summary>
        /// 表单ID
        /// </summary>
        public Guid? PAGE_FORM_ID { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
