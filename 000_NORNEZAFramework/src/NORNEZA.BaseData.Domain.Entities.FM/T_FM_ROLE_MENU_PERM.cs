/*
 * Permission record for one role on one menu. It carries child button and column grants and an
 * optional form, and it is marked with RedisKey on ROLE_ID.
 */
using NORNEZA.BaseData.Domain.Entities;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ROLE_MENU_PERM】
    /// </summary>
    [RedisKey(nameof(ROLE_ID))]
    public class T_FM_ROLE_MENU_PERM : MesEntityBase
    {
        /// <summary>
        /// Flag stored per role and menu pair.
        /// </summary>
        public bool IS_PERMISSION { get; set; }

        public Guid MENU_ID { get; set; }

        /// <summary>
        /// Button grants whose ROLE_MENU_PERMISSION_ID holds this row's key.
        /// </summary>
        [ForeignKey(nameof(T_FM_ROLE_MENU_PERM_BTN.ROLE_MENU_PERMISSION_ID))]
        public List<T_FM_ROLE_MENU_PERM_BTN> Nav_PermissionBtns { get; set; }

        /// <summary>
        /// Column grants, linked through the same parent key as the buttons.
        /// </summary>
        [ForeignKey(nameof(T_FM_ROLE_MENU_PERM_COL.ROLE_MENU_PERMISSION_ID))]
        public List<T_FM_ROLE_MENU_PERM_COL> Nav_PermissionColumns { get; set; }

        /// <summary>
        /// Stays null when PERMISSION_FORM_ID is null.
        /// </summary>
        [ForeignKey(nameof(PERMISSION_FORM_ID))]
        public T_PF_FORM Nav_PermissionForm { get; set; }

        public Guid? PERMISSION_FORM_ID { get; set; }

        /// <summary>
        /// This is also the property named in the class's RedisKey attribute.
        /// </summary>
        public Guid ROLE_ID { get; set; }
    }
}
