using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.CM
{
    /// <summary>
    /// 演练效果评估
    /// </summary>
    public class T_CM_DRILL_ESTIMATE : MesEntityBase
    {
        /// <summary>
        /// 演练记录
        /// </summary>
        public Guid RECORD_ID { get; set; }

        /// <summary>
        /// 其他改进方面
        /// </summary>
        public string ADVISE { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 演练记录
        /// </summary>
        public T_CM_DRILL_RECORD Nav_Record { get; set; }

        /// <summary>
        /// 评估结果
        /// </summary>
        public List<T_CM_DRILL_ESTIMATE_RECORD> Nav_ListEstimateRecord { get; set; }
    }
}
