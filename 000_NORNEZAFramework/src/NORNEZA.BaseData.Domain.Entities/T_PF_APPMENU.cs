/*
 * App menu node derived from TreeEntityBase, which is given this class as its own type argument,
 * alongside code, name, form link, order and level fields.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_APPMENU
    /// </summary>
    public class T_PF_APPMENU : TreeEntityBase<T_PF_APPMENU>
    {
        /// <summary>
        /// ENABLE_STATUS is a plain int here, unlike the enum-typed status on the notification task
        /// settings entity.
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        public string MENU_CODE { get; set; }

        public Guid? MENU_FORM_ID { get; set; }

        public string NAME { get; set; }

        public int NUM { get; set; }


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
    }
}
