using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM】
    /// </summary>
    public class T_FM_DEPARTMENT_CALENDAR_CONFIG_TEAM : MesEntityBase
    {

        /// <summary>
        /// TEAM_ID
        /// </summary>
        public Guid? TEAM_ID { get; set; }

        /// <summary>
        /// Nav_DepartmentCalendarConfig
        /// </summary>
        public T_FM_DEPARTMENT_CALENDAR_CONFIG Nav_DepartmentCalendarConfig { get; set; }
    }
}
