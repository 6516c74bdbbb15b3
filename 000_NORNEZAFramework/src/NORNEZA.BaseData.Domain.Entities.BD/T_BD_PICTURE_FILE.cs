using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.BD
{
    /// <summary>
    /// T_BD_PICTURE_FILE
    /// </summary>
    public class T_BD_PICTURE_FILE : MesEntityBase
    {
        /// <summary>
        /// PICTURE_ID
        /// </summary>
        public Guid? PICTURE_ID { get; set; }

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
