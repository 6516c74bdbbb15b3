using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_USER_SIGNFILE
    /// </summary>
    public class T_FM_USER_SIGNFILE : MesEntityBase
    {
        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// IMG_FILE_ID
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// Nav_ImgFile
        /// </summary>
        public NORNEZA.BaseData.Domain.Entities.T_PF_IMG_FILE Nav_ImgFile { get; set; }
    }
}
