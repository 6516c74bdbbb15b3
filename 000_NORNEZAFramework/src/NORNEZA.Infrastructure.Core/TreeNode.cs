namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 树节点
    /// </summary>
    public class TreeNode<T>
    {
        /// <summary>
        /// 节点数据
        /// </summary>
        public T Node { get; set; }

        /// <summary>
        /// 层级，根为 0
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 是否叶子
        /// </summary>
        public bool IsLeaf { get; set; }

        /// <summary>
        /// 是否可选
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// 子节点
        /// </summary>
        public List<TreeNode<T>> Children { get; set; } = new List<TreeNode<T>>();
    }
}
