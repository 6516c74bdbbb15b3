using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_QUERY
    /// </summary>
    public class T_PF_QUERY : MesEntityBase
    {
        /// <summary>
        /// PAGE_FORM_QUERY_ID
        /// </summary>
        public Guid? PAGE_FORM_QUERY_ID { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

    }
}
