/*
 * One numbered shift class entry that belongs to a department calendar config.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【DEPARTMENT_CALENDAR_CONFIG_DETAIL】
    /// </summary>
    public class T_FM_DEPARTMENT_CALENDAR_CONFIG_DETAIL : MesEntityBase
    {
        public Guid? DEPARTMENT_CALENDAR_CONFIG_ID { get; set; }

        public Guid? CLASS_ID { get; set; }

        /// <summary>
        /// Sort key among the details of one config.
        /// </summary>
        public int NUM { get; set; }
    }
}
