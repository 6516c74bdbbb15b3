using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// HM_RISK_TASK_DETAIL
    /// </summary>
    public class T_HM_RISK_TASK_DETAIL : MesEntityBase
    {

        /// <summary>
        /// 任务
        /// </summary>
        public Guid? TASK_ID { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public Guid? AREA_ID { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public T_HM_RISK_AREA Nav_Area { get; set; }

        /// <summary>
        /// 层级
        /// </summary>
        public FMDepartmentType LEVEL { get; set; }

        /// <summary>
        /// 记录人
        /// </summary>
        public Guid? RECORD_USER_ID { get; set; }

        /// <summary>
        /// 处理状态
        /// </summary>
        public FOUserShiftStatusEnum DEAL_STATUS { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public List<T_HM_RISK_TASK_USER> Nav_Users { get; set; }

        /// <summary>
        /// 记录人
        /// </summary>
        [ForeignKey(nameof(RECORD_USER_ID))]
        public T_FM_USER Nav_User { get; set; }
    }
}
