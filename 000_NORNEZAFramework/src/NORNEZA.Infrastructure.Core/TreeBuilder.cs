namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 由平铺的数据建树
    /// </summary>
    public static class TreeBuilder<T> where T : TreeEntityBase<T>, new()
    {
        /// <summary>
        /// 第一棵树（上级不在 entities 中的第一个为根），无数据则为 null
        /// </summary>
        public static TreeNode<T> ToGenericTree(IEnumerable<T> entities, bool rootSelectable)
            => NORNEZA.Infrastructure.EF.CommonService.ToTree(entities.ToList(), rootSelectable).FirstOrDefault();
    }
}
