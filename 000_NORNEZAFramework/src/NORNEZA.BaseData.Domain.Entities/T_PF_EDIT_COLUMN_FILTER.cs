using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_EDIT_COLUMN_FILTER
    /// </summary>
    [RedisKey(nameof(PAGE_EDIT_ID))]
    public class T_PF_EDIT_COLUMN_FILTER : MesEntityBase
    {
        /// <summary>
        /// EDIT_COLUMN_ID
        /// </summary>
        public Guid EDIT_COLUMN_ID { get; set; }

        /// <summary>
        /// PAGE_EDIT_ID
        /// </summary>
        public Guid? PAGE_EDIT_ID { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
