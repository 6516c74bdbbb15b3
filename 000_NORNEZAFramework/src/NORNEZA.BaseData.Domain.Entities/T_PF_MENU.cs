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
    }
}
