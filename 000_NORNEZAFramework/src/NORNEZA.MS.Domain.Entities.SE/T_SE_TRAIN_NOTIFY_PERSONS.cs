using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 【T_SE_TRAIN_NOTIFY_PERSONS】
    /// </summary>
    public class T_SE_TRAIN_NOTIFY_PERSONS : MesEntityBase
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
        /// 人员
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        [ForeignKey(nameof(USER_ID))]
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public string DEPARTMENT_NAME { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public string POST_NAME { get; set; }

        /// <summary>
        /// 是否确认参加
        /// </summary>
        public SETrainYesNoEnum IS_LEAVE { get; set; }

        /// <summary>
        /// 请假原因
        /// </summary>
        public string LEAVE_REASON { get; set; }

        /// <summary>
        /// 转训
        /// </summary>
        public bool TRANSFER_TRAINING { get; set; }
    }
}
