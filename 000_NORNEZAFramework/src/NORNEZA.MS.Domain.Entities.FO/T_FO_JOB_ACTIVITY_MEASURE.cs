using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_ACTIVITY_MEASURE】
    /// </summary>
    public class T_FO_JOB_ACTIVITY_MEASURE : MesEntityBase
    {

        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// JOB_ACTIVITY_RECORD_ID
        /// </summary>
        public Guid? JOB_ACTIVITY_RECORD_ID { get; set; }

        /// <summary>
        /// DealMeasuresStr
        /// </summary>
        public string DealMeasuresStr { get; set; }

        /// <summary>
        /// IS_CONFIRM
        /// </summary>
        public bool IS_CONFIRM { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        [ForeignKey("T_FO_JOB_ACTIVITY_MEASURE_ID")]
        public List<T_FO_JOB_ACTIVITY_MEASURE_FILE> Nav_Files { get; set; }
    }
}
