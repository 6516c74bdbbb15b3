using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PARAM_SCHEME_DETAIL
    /// </summary>
    public class T_PF_PARAM_SCHEME_DETAIL : MesEntityBase
    {
        /// <summary>
        /// PARAM_SCHEME_ID
        /// </summary>
        public Guid PARAM_SCHEME_ID { get; set; }
    }
}
