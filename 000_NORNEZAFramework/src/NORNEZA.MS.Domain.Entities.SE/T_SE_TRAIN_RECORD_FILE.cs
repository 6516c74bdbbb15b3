using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.MS.Domain.Entities.SC;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 培训记录附件
    /// </summary>
    public class T_SE_TRAIN_RECORD_FILE : MesEntityBase
    {
    

        /// <summary>
        /// 培训记录
        /// </summary>
        public Guid RECORD_ID { get; set; }


        /// <summary>
        /// 培训记录
        /// </summary>
        [ForeignKey(nameof(RECORD_ID))]
        public T_SE_TRAIN_RECORD Nav_Record { get; set; }


        /// <summary>
        /// 附件
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }


        /// <summary>
        /// 附件
        /// </summary>
        [ForeignKey(nameof(IMG_FILE_ID))]
        public T_PF_IMG_FILE Nav_ImgFile { get; set; }
    }
}
