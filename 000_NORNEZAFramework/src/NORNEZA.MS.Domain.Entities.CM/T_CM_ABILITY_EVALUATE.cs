using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急能力评估
    /// </summary>
    public class T_CM_ABILITY_EVALUATE : MesEntityBase
    {
        /// <summary>
        /// 状态
        /// </summary>
        public PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 评估明细
        /// </summary>
        public List<T_CM_ABILITY_EVALUATE_PROJECT> Nav_ListProject { get; set; }

        /// <summary>
        /// 评估人员
        /// </summary>
        public List<T_CM_ABILITY_EVALUATE_USER> Nav_Users { get; set; }
    }
}
