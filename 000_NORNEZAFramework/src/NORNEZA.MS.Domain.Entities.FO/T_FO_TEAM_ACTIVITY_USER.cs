using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TEAM_ACTIVITY_USER】
    /// </summary>
    public class T_FO_TEAM_ACTIVITY_USER : MesEntityBase
    {

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// SIGN_IN_STATUS
        /// </summary>
        public int SIGN_IN_STATUS { get; set; }

        /// <summary>
        /// ATTEND_STATUS
        /// </summary>
        public int ATTEND_STATUS { get; set; }

        /// <summary>
        /// TEAM_ACTIVITY_ID
        /// </summary>
        public Guid? TEAM_ACTIVITY_ID { get; set; }
    }
}
