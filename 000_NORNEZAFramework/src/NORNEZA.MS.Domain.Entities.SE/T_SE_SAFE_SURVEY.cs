using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_SAFE_SURVEY
    /// </summary>
    public class T_SE_SAFE_SURVEY : MesEntityBase
    {

        /// <summary>
        /// 状态
        /// </summary>
        public SESafeSurveyStatus STATUS { get; set; }

        /// <summary>
        /// 发起部门
        /// </summary>
        public Guid? LAUNCH_DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 是否超期（统计时计算）
        /// </summary>
        [NotMapped]
        public int IS_OVERTIME { get; set; }
    }
}
