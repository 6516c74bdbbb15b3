using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PIC_FILTER_DETAIL
    /// </summary>
    public class T_PF_PIC_FILTER_DETAIL : MesEntityBase
    {
        /// <summary>
        /// PIC_FILTER_ID
        /// </summary>
        public Guid? PIC_FILTER_ID { get; set; }
    }
}
