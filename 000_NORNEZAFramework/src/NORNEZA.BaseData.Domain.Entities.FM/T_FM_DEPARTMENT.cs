using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_DEPARTMENT
    /// </summary>
    public class T_FM_DEPARTMENT : MesEntityBase
    {
        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// PARENT_ID
        /// </summary>
        public Guid? PARENT_ID { get; set; }
    }
}
