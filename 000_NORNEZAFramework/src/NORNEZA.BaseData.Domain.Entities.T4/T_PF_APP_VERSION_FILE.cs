using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.BaseData.Domain.Entities.T4
{
    /// <summary>
    /// T_PF_APP_VERSION_FILE
    /// </summary>
    public class T_PF_APP_VERSION_FILE : MesEntityBase
    {
        /// <summary>
        /// APP_VERSION_ID
        /// </summary>
        public Guid? APP_VERSION_ID { get; set; }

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
