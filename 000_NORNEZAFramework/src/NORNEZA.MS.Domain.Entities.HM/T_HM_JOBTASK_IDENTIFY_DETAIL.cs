using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_JOBTASK_IDENTIFY_DETAIL
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_DETAIL : MesEntityBase
    {
        /// <summary>
        /// JOBTASK_IDENTIFY_ID
        /// </summary>
        public Guid? JOBTASK_IDENTIFY_ID { get; set; }

        /// <summary>
        /// AREA_ID
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// OPERATION_STEP_ID
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// 作业步骤
        /// </summary>
        public T_HM_OPERATION_STEP Nav_OperationStep { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }

        /// <summary>
        /// 周期
        /// </summary>
        public OperationCycleTypeEnum CYCLE_TYPE { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public List<T_HM_JOBTASK_IDENTIFY_DETAIL_POST> Nav_DetailPost { get; set; }

        /// <summary>
        /// 危害
        /// </summary>
        public List<T_HM_JOBTASK_IDENTIFY_DETAIL_RISK> Nav_DetailRisk { get; set; }

        /// <summary>
        /// 岗位名称
        /// </summary>
        [NotMapped]
        public string DetailPost { get; set; }

        /// <summary>
        /// 作业步骤名称
        /// </summary>
        [NotMapped]
        public string OperationStepName { get; set; }
    }
}
