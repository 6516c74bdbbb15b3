using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急演练活动记录评估人
    /// </summary>
    public class T_CM_DRILL_RECORD_USER_ESTIMATE : MesEntityBase
    {
        /// <summary>
        /// 记录
        /// </summary>
        public Guid RECORD_ID { get; set; }

        /// <summary>
        /// 评估人
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 是否发起人
        /// </summary>
        public bool ISSIGN { get; set; }

        /// <summary>
        /// 是否确认
        /// </summary>
        public bool ISAGREE { get; set; }

        /// <summary>
        /// 评估人
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 记录
        /// </summary>
        public T_CM_DRILL_RECORD Nav_Record { get; set; }
    }
}
