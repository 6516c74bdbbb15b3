/*
 * Group node inside a saved user query; PARENT_ID lets groups nest under one another.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_C_C_QUERY_GROUP】
    /// </summary>
    public class T_FM_USER_C_C_QUERY_GROUP : MesEntityBase
    {
        public string CODE { get; set; }

        /// <summary>
        /// Order number of the group.
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// Nullable, so a group can sit at the top level.
        /// </summary>
        public Guid? PARENT_ID { get; set; }

        /// <summary>
        /// Owning query key, matched by the query's Nav_Groups.
        /// </summary>
        public Guid? USER_C_C_QUERY_ID { get; set; }

        /// <summary>
        /// 用户自定义查询
        /// </summary>
        [ForeignKey(nameof(USER_C_C_QUERY_ID))]
        public T_FM_USER_C_C_QUERY Nav_UserCCQuery { get; set; }
    }
}
