/*
 * Entity linking a custom page to its T_PF_FORM, tagged with RedisKey by the literal string
 * PAGE_FORM_ID rather than nameof.
 */
using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PAGE_CUSTOM
    /// </summary>
    [RedisKey("PAGE_FORM_ID")]
    public class T_PF_PAGE_CUSTOM : MesEntityBase
    {
        /// <summary>
        /// Renaming this property also means changing the RedisKey string above.
        /// </summary>
        public Guid? PAGE_FORM_ID { get; set; }


        /// <summary>
        /// Declares PAGE_FORM_ID as this navigation's foreign key, unlike the NotMapped
        /// Nav_PageForm on T_PF_PAGE_EDIT.
        /// </summary>
        [ForeignKey(nameof(PAGE_FORM_ID))]
        public T_PF_FORM Nav_PageForm { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
