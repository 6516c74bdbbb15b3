using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_RECORD_USER
    /// </summary>
    public class T_HM_RISK_RECORD_USER : MesEntityBase
    {

        /// <summary>
        /// 辨识记录
        /// </summary>
        public Guid? RECORD_ID { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 处理状态
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }
    }
}
