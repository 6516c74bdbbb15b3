using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TEAM_ACTIVITY_FILE】
    /// </summary>
    public class T_FO_TEAM_ACTIVITY_FILE : MesEntityBase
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
        /// TEAM_ACTIVITY_ID
        /// </summary>
        public Guid? TEAM_ACTIVITY_ID { get; set; }
    }
}
