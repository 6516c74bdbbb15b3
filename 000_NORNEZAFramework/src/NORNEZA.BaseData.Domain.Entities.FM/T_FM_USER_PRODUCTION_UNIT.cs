/*
 * Assigns an enum entry to a user as one of their production units.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_PRODUCTION_UNIT】
    /// </summary>
    public class T_FM_USER_PRODUCTION_UNIT : MesEntityBase
    {
        /// <summary>
        /// Nav_Enums resolves this key.
        /// </summary>
        public Guid? ENUMS_ID { get; set; }

        public T_FM_ENUMS Nav_Enums { get; set; }

        /// <summary>
        /// Matched by T_FM_USER.Nav_ProdutionUnit.
        /// </summary>
        public Guid? USER_ID { get; set; }
    }
}
