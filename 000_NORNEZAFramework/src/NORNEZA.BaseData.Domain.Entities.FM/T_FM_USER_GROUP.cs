/*
 * User group holding three link collections, for the role groups, roles and user groups it belongs
 * to. Each collection is keyed by the link row's USER_GROUP_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_GROUP】
    /// </summary>
    public class T_FM_USER_GROUP : MesEntityBase
    {
        /// <summary>
        /// Role-group links.
        /// </summary>
        [ForeignKey(nameof(T_FM_USER_GROUP_BELONG_R_G.USER_GROUP_ID))]
        public List<T_FM_USER_GROUP_BELONG_R_G> Nav_BelongRoleGroups { get; set; }

        /// <summary>
        /// Role links.
        /// </summary>
        [ForeignKey(nameof(T_FM_USER_GROUP_BELONG_ROLE.USER_GROUP_ID))]
        public List<T_FM_USER_GROUP_BELONG_ROLE> Nav_BelongRoles { get; set; }

        /// <summary>
        /// User-group links.
        /// </summary>
        [ForeignKey(nameof(T_FM_USER_GROUP_BELONG_U_G.USER_GROUP_ID))]
        public List<T_FM_USER_GROUP_BELONG_U_G> Nav_BelongUserGroups { get; set; }
    }
}
