using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业环节信息管理
    /// </summary>
    public class T_HM_OPERATION_LINK : MesEntityBase
    {

        /// <summary>
        /// CYCLE_TYPE
        /// </summary>
        public OperationCycleTypeEnum CYCLE_TYPE { get; set; }


        /// <summary>
        /// STATUS
        /// </summary>
        public CommonStatusEnum STATUS { get; set; }


        /// <summary>
        /// Nav_OperationStep
        /// </summary>
        public T_HM_OPERATION_STEP Nav_OperationStep { get; set; }


        /// <summary>
        /// OPERATION_STEP_ID
        /// </summary>
        public Guid? OPERATION_STEP_ID { get; set; }


        /// <summary>
        /// Nav_SafeConfirms
        /// </summary>
        public List<T_HM_OPERATION_TASK_SAFE_CONFIRM> Nav_SafeConfirms { get; set; }


        /// <summary>
        /// Nav_SafeMeasures
        /// </summary>
        public List<T_HM_OPERATION_TASK_SAFE_MEASURE> Nav_SafeMeasures { get; set; }


        /// <summary>
        /// Nav_DealMeasures
        /// </summary>
        public List<T_HM_OPERATION_TASK_DEAL_MEASURE> Nav_DealMeasures { get; set; }


        /// <summary>
        /// AUDIT_LEVEL
        /// </summary>
        public int AUDIT_LEVEL { get; set; }

        /// <summary>
        /// Nav_WorkPermitType
        /// </summary>
        public T_HM_WORK_PERMIT_TYPE Nav_WorkPermitType { get; set; }

        /// <summary>
        /// WORK_PERMIT_TYPE_ID
        /// </summary>
        public Guid? WORK_PERMIT_TYPE_ID { get; set; }

        /// <summary>
        /// IS_IMPORTANT
        /// </summary>
        public int IS_IMPORTANT { get; set; }

        /// <summary>
        /// MineType
        /// </summary>
        public int MineType { get; set; }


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
        /// 作业指导书附件
        /// </summary>
        public ICollection<T_HM_OPERATION_INSTRUCTION_FILE> Nav_Files { get; set; }

        /// <summary>
        /// 作业任务级别（1 许可作业 2 关键任务 3 一般任务）
        /// </summary>
        public int TASK_LEVEL { get; set; }
    }
}
