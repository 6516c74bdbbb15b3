/*
 * Links a department to a calendar over a START_TIME to END_TIME window with a CYCLE value and an
 * enable status. It owns detail rows that list shift classes and team rows that list teams, each
 * joined on DEPARTMENT_CALENDAR_CONFIG_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【DEPARTMENT_CALENDAR_CONFIG】
    /// </summary>
    public class T_FM_DEPARTMENT_CALENDAR_CONFIG : MesEntityBase
    {
        public DateTime CURR_TIME { get; set; }

        public Guid? DEPARTMENT_ID { get; set; }

        public int ENABLE_STATUS { get; set; }

        public DateTime END_TIME { get; set; }

        /// <summary>
        /// Detail rows carry CLASS_ID and NUM, so the config holds numbered shift classes.
        /// </summary>
        [ForeignKey(nameof(T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL.DEPARTMENT_CALENDAR_CONFIG_ID))]
        public List<T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL> Nav_DepartmentCalendarConfigDetail { get; set; }

        /// <summary>
        /// Team rows pair a TEAM_ID with a NUM and carry a back navigation to this config.
        /// </summary>
        [ForeignKey(nameof(T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM.DEPARTMENT_CALENDAR_CONFIG_ID))]
        public List<T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM> Nav_DepartmentCalendarConfigTeam { get; set; }

        public DateTime START_TIME { get; set; }

        public int CYCLE { get; set; }

        public T_FM_CALENDAR Nav_Calendar { get; set; }

        public Guid? CALENDAR_ID { get; set; }

        /// <summary>
        /// IS_HANDOVER
        /// </summary>
        public bool IS_HANDOVER { get; set; }
    }
}
