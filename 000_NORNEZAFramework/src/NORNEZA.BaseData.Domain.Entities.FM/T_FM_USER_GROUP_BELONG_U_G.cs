/*
 * Link row placing a user group under another user group.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_GROUP_BELONG_U_G】
    /// </summary>
    public class T_FM_USER_GROUP_BELONG_U_G : MesEntityBase
    {
        /// <summary>
        /// Nullable key matched by Nav_BelongUserGroups.
        /// </summary>
        public Guid? USER_GROUP_ID { get; set; }
    }
}
