/*
 * Team entity with a name, an optional department and person in charge, a member list and an
 * enable status.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【TEAM】
    /// </summary>
    public class T_FM_TEAM : MesEntityBase
    {
        /// <summary>
        /// Nullable, so a team may have no person in charge.
        /// </summary>
        public Guid? CHARGE_PERSON_ID { get; set; }

        /// <summary>
        /// Nullable, so a team may be outside any department.
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        public string NAME { get; set; }


        /// <summary>
        /// 班组人员
        /// </summary>
        public List<T_FM_TEAM_PERSON> Nav_TeamPersons { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public int ENABLE_STATUS { get; set; }
    }
}
