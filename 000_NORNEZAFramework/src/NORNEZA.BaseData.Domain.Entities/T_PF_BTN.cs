/*
 * Page button entity whose RedisKey attribute names PAGE_ID through nameof, so renaming that
 * property keeps the attribute argument in step.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_BTN
    /// </summary>
    [RedisKey(nameof(PAGE_ID))]
    public class T_PF_BTN : MesEntityBase
    {
        public int BTN_FUN_TYPE { get; set; }

        public int ENABLE_STATUS { get; set; }

        public string FORM_CODE { get; set; }

        public bool IS_RULE { get; set; }

        public string LABEL { get; set; }

        public Guid? PAGE_CUSTOM_FORM_ID { get; set; }

        public Guid? PAGE_EDIT_ID { get; set; }

        /// <summary>
        /// PAGE_ID is the property named by the class's RedisKey attribute, and it is nullable.
        /// </summary>
        public Guid? PAGE_ID { get; set; }

        public Guid? PAGE_TABLE_ID { get; set; }

        public int NUM { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
