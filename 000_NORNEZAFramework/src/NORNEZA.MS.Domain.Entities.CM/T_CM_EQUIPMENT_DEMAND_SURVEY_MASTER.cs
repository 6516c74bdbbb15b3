using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急装备需求汇总
    /// </summary>
    public class T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER : MesEntityBase
    {
        /// <summary>
        /// 调度员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public int YEAR { get; set; }

        /// <summary>
        /// 发起时间
        /// </summary>
        public DateTime? START_TIME { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime? END_TIME { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 需求明细
        /// </summary>
        public List<T_CM_EQUIPMENT_DEMAND_SURVEY_DETAIL> Nav_ListDetail { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE> Nav_Files { get; set; }
    }
}
