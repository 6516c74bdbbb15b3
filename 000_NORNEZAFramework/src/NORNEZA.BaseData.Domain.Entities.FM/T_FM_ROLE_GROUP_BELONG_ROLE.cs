/*
 * Link row owned by a role group through its group key.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ROLE_GROUP_BELONG_ROLE】
    /// </summary>
    public class T_FM_ROLE_GROUP_BELONG_ROLE : MesEntityBase
    {
        /// <summary>
        /// Nullable, so a row may belong to no group.
        /// </summary>
        public Guid? ROLE_GROUP_ID { get; set; }
    }
}
