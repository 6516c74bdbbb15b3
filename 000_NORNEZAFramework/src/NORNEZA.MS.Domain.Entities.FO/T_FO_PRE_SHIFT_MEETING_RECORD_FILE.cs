using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_PRE_SHIFT_MEETING_RECORD_FILE】
    /// </summary>
    public class T_FO_PRE_SHIFT_MEETING_RECORD_FILE : MesEntityBase
    {

        /// <summary>
        /// Nav_ImgFile
        /// </summary>
        public T_FM_IMGFILE Nav_ImgFile { get; set; }

        /// <summary>
        /// IMG_FILE_ID
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// PRE_SHIFT_MEETING_RECORD_ID
        /// </summary>
        public Guid? PRE_SHIFT_MEETING_RECORD_ID { get; set; }
    }
}
