
/*
 * Tree node with title, key and children. There is no initializer, so children starts null.
 */
namespace NORNEZA.BaseData.Domain.ApiModel.FM
{
    /// <summary>
    /// 树节点：标题、键、子节点
    /// </summary>
    public class TreeDataModel
    {
        public string title { get; set; }

        public string key { get; set; }

        public List<TreeDataModel> children { get; set; }
    }
}
