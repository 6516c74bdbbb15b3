using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_LICENSE_ANALYSIS
    /// </summary>
    public class T_HM_LICENSE_ANALYSIS : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// Nav_Details
        /// </summary>
        [ForeignKey("LICENSE_ANALYSIS_ID")]
        public List<T_HM_LICENSE_ANALYSIS_DETAIL> Nav_Details { get; set; }
    }
}
