using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急装备需求汇总附件
    /// </summary>
    public class T_CM_EQUIPMENT_DEMAND_SURVEY_MASTER_FILE : MesEntityBase
    {
        /// <summary>
        /// 汇总
        /// </summary>
        public Guid EQUIPMENT_DEMAND_SURVEY_MASTER_ID { get; set; }
    }
}
