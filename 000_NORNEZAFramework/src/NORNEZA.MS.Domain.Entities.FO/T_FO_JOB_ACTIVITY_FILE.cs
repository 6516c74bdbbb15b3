using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_JOB_ACTIVITY_FILE】
    /// </summary>
    public class T_FO_JOB_ACTIVITY_FILE : MesEntityBase
    {

        /// <summary>
        /// T_FO_JOB_ACTIVITY_DETAIL_ID
        /// </summary>
        public Guid? T_FO_JOB_ACTIVITY_DETAIL_ID { get; set; }

        /// <summary>
        /// Nav_ImgFile
        /// </summary>
        public T_FM_IMGFILE Nav_ImgFile { get; set; }

        /// <summary>
        /// IMG_FILE_ID
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }
    }
}
