using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_LICENSE_ANALYSIS_FILE
    /// </summary>
    public class T_HM_LICENSE_ANALYSIS_FILE : MesEntityBase
    {

        /// <summary>
        /// 明细
        /// </summary>
        public Guid? LICENSE_ANALYSIS_DETAIL_ID { get; set; }

        /// <summary>
        /// 图片文件
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// 图片文件
        /// </summary>
        public T_PF_IMG_FILE Nav_ImgFile { get; set; }
    }
}
