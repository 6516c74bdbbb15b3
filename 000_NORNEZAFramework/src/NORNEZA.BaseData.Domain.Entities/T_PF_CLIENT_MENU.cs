using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_CLIENT_MENU
    /// </summary>
    public class T_PF_CLIENT_MENU : TreeEntityBase<T_PF_CLIENT_MENU>
    {
        /// <summary>
        /// HAS_CHILDREN
        /// </summary>
        public bool HAS_CHILDREN { get; set; }

        /// <summary>
        /// IS_LEAF
        /// </summary>
        public bool IS_LEAF { get; set; }

        /// <summary>
        /// MENU_LEVEL
        /// </summary>
        public int MENU_LEVEL { get; set; }
    

        /// <summary>
        /// 菜单表单ID
        /// </summary>
        public Guid? MENU_FORM_ID { get; set; }
    }
}
