using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 附属文件
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_FILE : MesEntityBase
    {

        /// <summary>
        /// 作业任务分析
        /// </summary>
        public Guid? OPERATION_TASK_DISTINGUISH_ANALYZE_ID { get; set; }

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
