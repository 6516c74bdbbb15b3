using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_CODE_RULE
    /// </summary>
    public class T_PF_CODE_RULE : MesEntityBase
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
        /// CODE_TYPE
        /// </summary>
        public int CODE_TYPE { get; set; }

        /// <summary>
        /// PREFIX
        /// </summary>
        public string PREFIX { get; set; }

        /// <summary>
        /// DATE_FORMAT
        /// </summary>
        public string DATE_FORMAT { get; set; }

        /// <summary>
        /// SERIAL_LEN
        /// </summary>
        public int SERIAL_LEN { get; set; }
    }
}
