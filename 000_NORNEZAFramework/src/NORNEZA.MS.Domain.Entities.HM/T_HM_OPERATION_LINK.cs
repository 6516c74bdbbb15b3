using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 【T_HM_OPERATION_LINK】
    /// 作业环节信息管理
    /// </summary>
    public class T_HM_OPERATION_LINK : MesEntityBase
    {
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
        /// 生产单元
        /// </summary>
        public int? MineType { get; set; }

        /// <summary>
        /// 岗位名称
        /// </summary>
        public string POST { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public List<T_HM_OPERATION_LINK_POST> Nav_LinkPost { get; set; }

        /// <summary>
        /// 评估风险
        /// </summary>
        public List<T_HM_OPERATION_LINK_EVALUATE_RISK> Nav_OperationLinkEvaluateRisk { get; set; }

        /// <summary>
        /// 安全确认
        /// </summary>
        public List<T_HM_OPERATION_STEP_SAFE_CONFIRM> Nav_SafeConfirms { get; set; }

        /// <summary>
        /// 安全措施
        /// </summary>
        public List<T_HM_OPERATION_STEP_SAFE_MEASURE> Nav_SafeMeasures { get; set; }

        /// <summary>
        /// 处置措施
        /// </summary>
        public List<T_HM_OPERATION_STEP_DEAL_MEASURE> Nav_DealMeasures { get; set; }

        /// <summary>
        /// 作业许可类型
        /// </summary>
        public Guid? WORK_PERMIT_TYPE_ID { get; set; }

        /// <summary>
        /// 作业许可类型
        /// </summary>
        public T_HM_WORK_PERMIT_TYPE Nav_WorkPermitType { get; set; }

        /// <summary>
        /// 作业指导书附件
        /// </summary>
        public ICollection<T_HM_OPERATION_INSTRUCTION_FILE> Nav_Files { get; set; }
    }
}
