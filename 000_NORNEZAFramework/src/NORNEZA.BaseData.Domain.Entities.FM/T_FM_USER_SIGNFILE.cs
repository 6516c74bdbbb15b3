using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_USER_SIGNFILE】
    /// </summary>
    public class T_FM_USER_SIGNFILE : MesEntityBase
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
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }
    }
}
