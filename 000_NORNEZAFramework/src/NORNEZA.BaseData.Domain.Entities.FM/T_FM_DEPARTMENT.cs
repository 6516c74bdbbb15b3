using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_DEPARTMENT
    /// </summary>
    public class T_FM_DEPARTMENT : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// PARENT_ID
        /// </summary>
        public Guid? PARENT_ID { get; set; }

        /// <summary>
        /// DEPARTMENT_TYPE
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }
    }
}
