using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业活动辨识文件表
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_FILE : MesEntityBase
    {

        /// <summary>
        /// 作业任务识别
        /// </summary>
        public Guid? JOBTASK_IDENTIFY_ID { get; set; }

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
