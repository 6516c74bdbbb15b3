using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CRUCIAL_LICENSE_DEAL_MEASURE】
    /// </summary>
    public class T_FO_CRUCIAL_LICENSE_DEAL_MEASURE : MesEntityBase
    {

        /// <summary>
        /// CRUCIAL_LICENSE_JOB_ID
        /// </summary>
        public Guid? CRUCIAL_LICENSE_JOB_ID { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }
    }
}
