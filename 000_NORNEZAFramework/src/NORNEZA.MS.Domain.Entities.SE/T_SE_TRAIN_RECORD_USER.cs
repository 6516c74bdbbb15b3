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
    /// T_SE_TRAIN_RECORD_USER
    /// </summary>
    public class T_SE_TRAIN_RECORD_USER : MesEntityBase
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
        /// 人员
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        [ForeignKey(nameof(USER_ID))]
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 参加状态
        /// </summary>
        public SETrainRecordUserStatusEnum STATUS { get; set; }

        /// <summary>
        /// 是否签到
        /// </summary>
        public bool OK { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public string DEPARTMENT_NAME { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public string POST_NAME { get; set; }
    }
}
