/*
 * One scheduled shift for a department, recording which team works which class on a date between
 * START_TIME and END_TIME, with a link to a department calendar config. It owns detail rows naming
 * the persons on the shift, and the department's Nav_DepartmentScheduling list collects these rows
 * by DEPARTMENT_ID. Two flags record the run state of the team and of the shift handover.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【DEPARTMENT_SCHEDULING】
    /// </summary>
    public class T_FM_DEPARTMENT_SCHEDULING : MesEntityBase
    {
        public Guid? CLASS_ID { get; set; }

        public DateTime DATE_TIME { get; set; }

        public Guid? DEPARTMENT_CALENDAR_CONFIG_ID { get; set; }

        public Guid? DEPARTMENT_ID { get; set; }

        public int ENABLE_STATUS { get; set; }

        public DateTime END_TIME { get; set; }

        /// <summary>
        /// Detail rows join on DEPARTMENT_SCHEDULING_ID, which is non-nullable, so a detail cannot
        /// exist without its schedule.
        /// </summary>
        [ForeignKey(nameof(T_FM_DEPARTMENT_SCHEDULING_DETAIL.DEPARTMENT_SCHEDULING_ID))]
        public List<T_FM_DEPARTMENT_SCHEDULING_DETAIL> Nav_DepartmentSchedulingDetail { get; set; }

        public DateTime START_TIME { get; set; }

        public Guid? TEAM_ID { get; set; }

        public T_FM_CLASS Nav_Class { get; set; }

        public T_FM_TEAM Nav_Team { get; set; }

        /// <summary>
        /// 班组运行状态
        /// </summary>
        public bool RUN_STATUS { get; set; }

        /// <summary>
        /// 交接班运行状态
        /// </summary>
        public bool SHIFT_CLASS_RUN_STATUS { get; set; }
    }
}
