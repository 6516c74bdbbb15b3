using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_TREE_COLUMN
    /// </summary>
    [RedisKey(nameof(PAGE_TREE_ID))]
    public class T_PF_TREE_COLUMN : MesEntityBase
    {
        /// <summary>
        /// ENUM
        /// </summary>
        public string ENUM { get; set; }

        /// <summary>
        /// 树
        /// </summary>
        public Guid PAGE_TREE_ID { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }
    

        /// <summary>
        /// 复制来源（模板中的行）
        /// </summary>
        public Guid? SRC_ID { get; set; }
    }
}
