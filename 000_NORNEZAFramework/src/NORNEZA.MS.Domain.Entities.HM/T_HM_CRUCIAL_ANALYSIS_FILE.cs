using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_CRUCIAL_ANALYSIS_FILE
    /// </summary>
    public class T_HM_CRUCIAL_ANALYSIS_FILE : MesEntityBase
    {
        /// <summary>
        /// CRUCIAL_TASK_ANALYSIS_DETAIL_ID
        /// </summary>
        public Guid? CRUCIAL_TASK_ANALYSIS_DETAIL_ID { get; set; }

        /// <summary>
        /// IMG_FILE_ID
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// Nav_ImgFile
        /// </summary>
        [ForeignKey("IMG_FILE_ID")]
        public T_PF_IMG_FILE Nav_ImgFile { get; set; }
    }
}
