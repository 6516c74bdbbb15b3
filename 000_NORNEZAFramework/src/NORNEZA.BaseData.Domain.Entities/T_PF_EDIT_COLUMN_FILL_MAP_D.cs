using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_EDIT_COLUMN_FILL_MAP_D
    /// </summary>
    [RedisKey(nameof(EDIT_COLUMN_FILL_MAP_ID))]
    public class T_PF_EDIT_COLUMN_FILL_MAP_D : MesEntityBase
    {
        /// <summary>
        /// EDIT_COLUMN_FILL_MAP_ID
        /// </summary>
        public Guid EDIT_COLUMN_FILL_MAP_ID { get; set; }

        /// <summary>
        /// Nav_EditColumnFillMap
        /// </summary>
        public T_PF_EDIT_COLUMN_FILL_MAP Nav_EditColumnFillMap { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
