/*
 * Person assigned to a department schedule entry, with navigations both to the schedule and to the
 * person.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【DEPARTMENT_SCHEDULING_DETAIL】
    /// </summary>
    public class T_FM_DEPARTMENT_SCHEDULING_DETAIL : MesEntityBase
    {
        /// <summary>
        /// Required, so every detail belongs to one schedule.
        /// </summary>
        public Guid DEPARTMENT_SCHEDULING_ID { get; set; }

        public T_FM_DEPARTMENT_SCHEDULING Nav_DepartmentScheduling { get; set; }

        public T_FM_PERSON Nav_Person { get; set; }

        public Guid? PERSON_ID { get; set; }
    }
}
