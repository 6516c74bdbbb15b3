using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TRAIN_NOTIFY_FILE
    /// </summary>
    public class T_SE_TRAIN_NOTIFY_FILE : MesEntityBase
    {
    

        /// <summary>
        /// 培训通知
        /// </summary>
        public Guid NOTIFY_ID { get; set; }

        /// <summary>
        /// 培训通知
        /// </summary>
        [ForeignKey(nameof(NOTIFY_ID))]
        public T_SE_TRAIN_NOTIFY Nav_Notify { get; set; }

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
