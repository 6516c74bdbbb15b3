using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_ORDINARY_ANALYSIS_FILE
    /// </summary>
    public class T_HM_ORDINARY_ANALYSIS_FILE : MesEntityBase
    {
        /// <summary>
        /// IMG_FILE_ID
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// Nav_ImgFile
        /// </summary>
        [ForeignKey("IMG_FILE_ID")]
        public T_PF_IMG_FILE Nav_ImgFile { get; set; }


        /// <summary>
        /// 明细
        /// </summary>
        public Guid? ORDINARY_TASK_ANALYSIS_DETAIL_ID { get; set; }
    }
}
