using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 应急能力评估项目
    /// </summary>
    public class T_CM_ABILITY_PROJECT : MesEntityBase
    {
        /// <summary>
        /// 评估内容
        /// </summary>
        public string EVALUATE_CONTENT { get; set; }
    }
}
