using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急装备需求调查附件
    /// </summary>
    public class T_CM_EQUIPMENT_DEMAND_SURVEY_FILE : MesEntityBase
    {
        /// <summary>
        /// 调查
        /// </summary>
        public Guid EQUIPMENT_DEMAND_SURVEY_ID { get; set; }
    }
}
