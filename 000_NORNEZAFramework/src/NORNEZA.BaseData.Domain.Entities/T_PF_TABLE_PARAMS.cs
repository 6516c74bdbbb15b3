using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_TABLE_PARAMS
    /// </summary>
    [RedisKey(nameof(PAGE_TABLE_ID))]
    public class T_PF_TABLE_PARAMS : MesEntityBase
    {
        /// <summary>
        /// 表格ID
        /// </summary>
        public Guid PAGE_TABLE_ID { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
