/*
 * One field of a saved user query, with a label, an order number, a data type and an optional enum
 * name, placed in a query and optionally in a group.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【用户列表查询字段】
    /// </summary>
    public class T_FM_USER_C_C_QUERY_FIELD : MesEntityBase
    {
        public string CODE { get; set; }

        /// <summary>
        /// Stored as a plain int, with no enum type enforced here.
        /// </summary>
        public int DATA_TYPE { get; set; }

        public string ENUM_NAME { get; set; }

        public bool IS_SYS_QUERY_FIELD { get; set; }

        public string LABEL { get; set; }

        /// <summary>
        /// Order number of the field.
        /// </summary>
        public int NUM { get; set; }

        public string QUERY_NAME { get; set; }

        /// <summary>
        /// Nullable, so a field may sit outside any group.
        /// </summary>
        public Guid? USER_C_C_QUERY_GROUP_ID { get; set; }

        /// <summary>
        /// Parent query key, used by Nav_UserCCQuery and by the query's Nav_Fields.
        /// </summary>
        public Guid? USER_C_C_QUERY_ID { get; set; }

        /// <summary>
        /// 用户自定义查询
        /// </summary>
        [ForeignKey(nameof(USER_C_C_QUERY_ID))]
        public T_FM_USER_C_C_QUERY Nav_UserCCQuery { get; set; }
    }
}
