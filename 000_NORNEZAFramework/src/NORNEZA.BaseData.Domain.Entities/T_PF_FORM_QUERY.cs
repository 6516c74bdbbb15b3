using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FORM_QUERY
    /// </summary>
    [RedisKey(nameof(PAGE_FORM_ID))]
    public class T_PF_FORM_QUERY : MesEntityBase
    {
        /// <summary>
        /// PAGE_FORM_ID
        /// </summary>
        public Guid? PAGE_FORM_ID { get; set; }

        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// Nav_Querys
        /// </summary>
        [ForeignKey(nameof(T_PF_QUERY.PAGE_FORM_QUERY_ID))]
        public List<T_PF_QUERY> Nav_Querys { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
