using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_STEP】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_STEP : MesEntityBase
    {

        /// <summary>
        /// CRUCIAL_LICENSE_JOB_ID
        /// </summary>
        public Guid? CRUCIAL_LICENSE_JOB_ID { get; set; }
    }
}
