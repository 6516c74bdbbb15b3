using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.OG
{
    /// <summary>
    /// 【T_OG_RELATED_USER_SIGN】
    /// </summary>
    public class T_OG_RELATED_USER_SIGN : MesEntityBase
    {

        /// <summary>
        /// RELATED_USER_ID
        /// </summary>
        public Guid? RELATED_USER_ID { get; set; }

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
