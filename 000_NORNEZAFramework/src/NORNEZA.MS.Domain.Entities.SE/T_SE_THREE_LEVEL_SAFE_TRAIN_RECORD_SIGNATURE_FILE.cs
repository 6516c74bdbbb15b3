using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE
    /// </summary>
    public class T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE : MesEntityBase
    {
    

        /// <summary>
        /// 培训记录
        /// </summary>
        public Guid TRAIN_RECORD_ID { get; set; }

        /// <summary>
        /// 培训记录
        /// </summary>
        [ForeignKey(nameof(TRAIN_RECORD_ID))]
        public T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD Nav_TrainRecord { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }
    }
}
