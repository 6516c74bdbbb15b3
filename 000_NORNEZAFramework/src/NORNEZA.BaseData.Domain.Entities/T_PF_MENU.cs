using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【菜单】
    /// </summary>
    public class T_PF_MENU : TreeEntityBase<T_PF_MENU>
    {
        public int ENABLE_STATUS { get; set; }

        public Guid? MENU_FORM_ID { get; set; }

        public string NAME { get; set; }

        public int PLATFORM_CATEGORY { get; set; }

        public int NUM { get; set; }


        /// <summary>
        /// IS_PERMISSION_MENU
        /// </summary>
        public bool IS_PERMISSION_MENU { get; set; }
    

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 是否叶子
        /// </summary>
        public bool IS_LEAF { get; set; }

        /// <summary>
        /// 复制来源菜单
        /// </summary>
        public Guid? SRC_ID { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string ICON { get; set; }

        /// <summary>
        /// 表单参数
        /// </summary>
        public string MENU_FORM_PARAMS { get; set; }

        /// <summary>
        /// 简称
        /// </summary>
        public string NAME_ACRONYM { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IS_ACTIVE { get; set; }

        /// <summary>
        /// 应用类型
        /// </summary>
        public int APP_ID { get; set; }

        /// <summary>
        /// 权限树中是否勾选（不入库）
        /// </summary>
        [NotMapped]
        public bool IS_CHECK { get; set; }
    }
}
