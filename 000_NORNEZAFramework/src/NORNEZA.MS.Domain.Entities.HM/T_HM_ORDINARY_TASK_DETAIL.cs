using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// T_HM_ORDINARY_TASK_DETAIL
    /// </summary>
    public class T_HM_ORDINARY_TASK_DETAIL : MesEntityBase
    {
        /// <summary>
        /// ORDINARY_TASK_ANALYSIS_ID
        /// </summary>
        public Guid? ORDINARY_TASK_ANALYSIS_ID { get; set; }

        /// <summary>
        /// 作业步骤
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }

        /// <summary>
        /// 作业步骤
        /// </summary>
        public T_HM_OPERATION_STEP Nav_OperationStep { get; set; }

        /// <summary>
        /// 周期
        /// </summary>
        public int CYCLE_TYPE { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        [ForeignKey(nameof(T_HM_ORDINARY_ANALYSIS_FILE.ORDINARY_TASK_ANALYSIS_DETAIL_ID))]
        public ICollection<T_HM_ORDINARY_ANALYSIS_FILE> Nav_Files { get; set; }

        /// <summary>
        /// 危害
        /// </summary>
        public ICollection<T_HM_ORDINARY_TASK_DETAIL_RISK> Nav_DetailRisk { get; set; }

        /// <summary>
        /// 安全确认（以“；”“、”分隔）
        /// </summary>
        [NotMapped]
        public string SafeConfirmsStr { get; set; }

        /// <summary>
        /// 安全措施（以“；”“、”分隔）
        /// </summary>
        [NotMapped]
        public string SafeMeasuresStr { get; set; }

        /// <summary>
        /// 处置措施（以“；”“、”分隔）
        /// </summary>
        [NotMapped]
        public string DealMeasuresStr { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }
    }
}
