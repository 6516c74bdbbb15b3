using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_ANALYSIS_PERSON
    /// </summary>
    public class T_HM_ANALYSIS_PERSON : MesEntityBase
    {

        /// <summary>
        /// 许可分析
        /// </summary>
        public Guid? LICENSE_ANALYSIS_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 处理状态
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// 是否第一个
        /// </summary>
        public bool IS_FIRST { get; set; }
    }
}
