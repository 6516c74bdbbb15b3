using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 辨识任务附件
    /// </summary>
    public class T_HM_RISK_TASK_FILE : MesEntityBase
    {
        /// <summary>
        /// 任务
        /// </summary>
        public Guid? TASK_ID { get; set; }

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
