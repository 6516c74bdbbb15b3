/*
 * Role group entity whose only declared member is the list of role links that point back at it.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ROLE_GROUP】
    /// </summary>
    public class T_FM_ROLE_GROUP : MesEntityBase
    {
        /// <summary>
        /// nameof ties this key to each link row's ROLE_GROUP_ID.
        /// </summary>
        [ForeignKey(nameof(T_FM_ROLE_GROUP_BELONG_ROLE.ROLE_GROUP_ID))]
        public List<T_FM_ROLE_GROUP_BELONG_ROLE> Nav_BelongRoles { get; set; }
    }
}
