using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【编码规则流水】
    /// </summary>
    public class T_PF_CODE_RULE_SERIAL : MesEntityBase
    {

        /// <summary>
        /// CODE_TYPE
        /// </summary>
        public int CODE_TYPE { get; set; }

        /// <summary>
        /// SERIAL
        /// </summary>
        public string SERIAL { get; set; }

        /// <summary>
        /// STATUS
        /// </summary>
        public int STATUS { get; set; }



        /// <summary>
        /// SERIAL_DATE
        /// </summary>
        public string SERIAL_DATE { get; set; }
    }
}
