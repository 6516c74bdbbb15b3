using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 树形实体基类
    /// </summary>
    public abstract class TreeEntityBase<T> : MesEntityBase where T : TreeEntityBase<T>
    {
        /// <summary>
        /// 父节点
        /// </summary>
        public Guid? PARENT_ID { get; set; }

        /// <summary>
        /// 父节点导航
        /// </summary>
        [ForeignKey(nameof(PARENT_ID))]
        public T Nav_Parent { get; set; }

        /// <summary>
        /// 子节点导航
        /// </summary>
        [InverseProperty(nameof(Nav_Parent))]
        public ICollection<T> Nav_Children { get; set; }
    }
}
