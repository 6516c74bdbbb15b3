/*
 * Plain data holder carrying four GUID identifiers and an optional deletion flag, with no
 * behavior.
 */
using System;



namespace NORNEZA.SC.WebApi.Controllers.Api.SC
{
    internal class UserJoinParm
    {
        public Guid USER_ID { get; set; }
        public Guid ID { get; set; }
        public Guid ORG_ID { get; set; }
        public Guid MEETING_MINUTES_ID { get; set; }
        /// <summary>
        /// Nullable, so an unset flag stays null instead of defaulting to false.
        /// </summary>
        public bool? IS_DELETED { get; set; }

    }
}
