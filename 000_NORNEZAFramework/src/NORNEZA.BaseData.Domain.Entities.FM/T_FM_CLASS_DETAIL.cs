/*
 * Detail row belonging to a shift class.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【CLASS_DETAIL】
    /// </summary>
    public class T_FM_CLASS_DETAIL : MesEntityBase
    {
        /// <summary>
        /// Nullable, so the link to a class is optional.
        /// </summary>
        public Guid? CLASS_ID { get; set; }
    }
}
