using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业指导书附件表
    /// </summary>
    public class T_HM_OPERATION_INSTRUCTION_FILE : MesEntityBase
    {

        /// <summary>
        /// 作业环节
        /// </summary>
        public Guid? OPERATION_LINK_ID { get; set; }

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
