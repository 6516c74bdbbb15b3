using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 实体基类：主键与公共列
    /// </summary>
    public abstract class MesEntityBase
    {
        /// <summary>
        /// 主键（新建时即生成，保存前可被引用）
        /// </summary>
        [Key]
        public Guid ID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// 组织
        /// </summary>
        public Guid? ORG_ID { get; set; }

        /// <summary>
        /// 是否删除（软删除）
        /// </summary>
        public bool IS_DELETED { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CREATE_TIME { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public Guid? CREATER_ID { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? MODIFY_TIME { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public Guid? MODIFIER_ID { get; set; }

        /// <summary>
        /// 提交时关联的待办（不入库）
        /// </summary>
        [NotMapped]
        public Guid TaskID { get; set; }
    }
}
