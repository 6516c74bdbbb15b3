using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【版本】
    /// </summary>
    public class T_OP_VERSION : MesEntityBase
    {
    

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 保存时传入的菜单权限树（不入库）
        /// </summary>
        [NotMapped]
        public List<TreeNode<T_PF_MENU>> TREENODE { get; set; }


        /// <summary>
        /// 版本号
        /// </summary>
        public string VERSION_NO { get; set; }
    }
}
