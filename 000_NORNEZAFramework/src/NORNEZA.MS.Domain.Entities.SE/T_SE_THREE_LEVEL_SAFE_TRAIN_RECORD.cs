using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;
using System.Collections.Generic;
using NORNEZA.MS.Domain.Entities.SC;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 三级安全教育培训记录
    /// </summary>
    public class T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD : MesEntityBase
    {
    

        /// <summary>
        /// 教育卡片
        /// </summary>
        public Guid EDU_CARD_ID { get; set; }


        /// <summary>
        /// 教育卡片
        /// </summary>
        [ForeignKey(nameof(EDU_CARD_ID))]
        public T_SE_THREE_LEVEL_SAFE_EDU_CARD Nav_EduCard { get; set; }


        /// <summary>
        /// 培训内容
        /// </summary>
        public Guid? CONTENT_ID { get; set; }


        /// <summary>
        /// 培训内容
        /// </summary>
        [ForeignKey(nameof(CONTENT_ID))]
        public T_SE_THREE_LEVEL_SAFE_CONTENT Nav_Content { get; set; }


        /// <summary>
        /// 培训级别
        /// </summary>
        public SEThreeLevelSafeTrainStatus THREE_LEVEL_SAFE_TRAIN_TYPE { get; set; }


        /// <summary>
        /// 培训人
        /// </summary>
        public Guid? USER_ID { get; set; }


        /// <summary>
        /// 培训人
        /// </summary>
        [ForeignKey(nameof(USER_ID))]
        public T_FM_USER Nav_User { get; set; }


        /// <summary>
        /// 培训人部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }


        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? START_TIME { get; set; }


        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? END_TIME { get; set; }


        /// <summary>
        /// 学时
        /// </summary>
        public string TRAINNING_TIME { get; set; }


        /// <summary>
        /// 签到状态
        /// </summary>
        public SEThreeLevelSafeTrainRecordStatus STATUS { get; set; }


        /// <summary>
        /// 发布方式
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }


        /// <summary>
        /// 培训记录附件
        /// </summary>
        public List<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_FILE> Nav_TrainRecordFile { get; set; }


        /// <summary>
        /// 签名附件
        /// </summary>
        public List<T_SE_THREE_LEVEL_SAFE_TRAIN_RECORD_SIGNATURE_FILE> Nav_TrainSignatureFile { get; set; }
    }
}
