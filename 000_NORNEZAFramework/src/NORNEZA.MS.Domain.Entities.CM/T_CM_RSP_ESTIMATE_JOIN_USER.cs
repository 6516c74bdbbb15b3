using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急响应评估参与人员
    /// </summary>
    public class T_CM_RSP_ESTIMATE_JOIN_USER : MesEntityBase
    {
        /// <summary>
        /// 评估
        /// </summary>
        public Guid ESTIMATE_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 评估
        /// </summary>
        public T_CM_RSP_ESTIMATE Nav_Estimate { get; set; }
    }
}
