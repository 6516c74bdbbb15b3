/*
 * Numbered team entry in a department calendar config, with a back navigation to the config that
 * owns it.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM : MesEntityBase
    {
        /// <summary>
        /// Fills the config's Nav_DepartmentCalendarConfigTeam list through this column.
        /// </summary>
        public Guid? DEPARTMENT_CALENDAR_CONFIG_ID { get; set; }


        public int NUM { get; set; }


        public Guid? TEAM_ID { get; set; }

        /// <summary>
        /// Nav_DepartmentCalendarConfig
        /// </summary>
        public T_FM_DEPARTMENT_CALENDAR_CONFIG Nav_DepartmentCalendarConfig { get; set; }
    }
}
