using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TRAIN_RECORD
    /// </summary>
    public class T_SE_TRAIN_RECORD : MesEntityBase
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
        /// 参训人员
        /// </summary>
        public List<T_SE_TRAIN_RECORD_USER> Nav_Users { get; set; }


        /// <summary>
        /// 试卷
        /// </summary>
        public List<T_SE_TRAIN_RECORD_PAPER> Nav_Papers { get; set; }


        /// <summary>
        /// 附件
        /// </summary>
        public List<T_SE_TRAIN_RECORD_FILE> Nav_Files { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public SETrainRecordStatus STATUS { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }


        /// <summary>
        /// 操作
        /// </summary>
        public string PUBLISH { get; set; }
    }
}
