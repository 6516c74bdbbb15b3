using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 安全调查附件
    /// </summary>
    public class T_SE_SAFE_SURVEY_LIST_FILE : MesEntityBase
    {

        /// <summary>
        /// 问卷
        /// </summary>
        public Guid? SAFE_SURVEY_ID { get; set; }

        /// <summary>
        /// 文件
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// 文件
        /// </summary>
        public T_PF_IMG_FILE Nav_ImgFile { get; set; }
    }
}
