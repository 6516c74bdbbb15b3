using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PIC_FILTER
    /// </summary>
    public class T_PF_PIC_FILTER : MesEntityBase
    {
        /// <summary>
        /// Nav_PicFilterDetail
        /// </summary>
        public List<T_PF_PIC_FILTER_DETAIL> Nav_PicFilterDetail { get; set; }
    }
}
