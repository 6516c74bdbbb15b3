using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_ACTIVITY_DETAIL】
    /// </summary>
    public class T_FO_JOB_ACTIVITY_DETAIL : MesEntityBase
    {

        /// <summary>
        /// JOB_ACTIVITY_RECORD_ID
        /// </summary>
        public Guid? JOB_ACTIVITY_RECORD_ID { get; set; }

        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// SafeConfirmsStr
        /// </summary>
        public string SafeConfirmsStr { get; set; }

        /// <summary>
        /// IS_CONFIRM
        /// </summary>
        public bool IS_CONFIRM { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        [ForeignKey("T_FO_JOB_ACTIVITY_DETAIL_ID")]
        public List<T_FO_JOB_ACTIVITY_FILE> Nav_Files { get; set; }
    }
}
