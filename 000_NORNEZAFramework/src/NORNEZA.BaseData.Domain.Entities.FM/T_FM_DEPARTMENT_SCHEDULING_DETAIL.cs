using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_DEPARTMENT_SCHEDULING_DETAIL】
    /// </summary>
    public class T_FM_DEPARTMENT_SCHEDULING_DETAIL : MesEntityBase
    {

        /// <summary>
        /// DEPARTMENT_SCHEDULING_ID
        /// </summary>
        public Guid? DEPARTMENT_SCHEDULING_ID { get; set; }

        /// <summary>
        /// Nav_Person
        /// </summary>
        public T_FM_PERSON Nav_Person { get; set; }

        /// <summary>
        /// PERSON_ID
        /// </summary>
        public Guid? PERSON_ID { get; set; }
    }
}
