/*
 * Membership row linking a person to a team.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【TEAM_PERSON】
    /// </summary>
    public class T_FM_TEAM_PERSON : MesEntityBase
    {
        /// <summary>
        /// Both this key and PERSON_ID are nullable.
        /// </summary>
        public Guid? TEAM_ID { get; set; }

        public Guid? PERSON_ID { get; set; }
    }
}
