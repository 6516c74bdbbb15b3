using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【编码规则流水】
    /// </summary>
    public class T_PF_CODE_RULE_SERIAL : MesEntityBase
    {
        /// <summary>
        /// 编码类型
        /// </summary>
        public int CODE_TYPE { get; set; }

        /// <summary>
        /// 日期（yyyyMMdd）
        /// </summary>
        public string SERIAL_DATE { get; set; }

        /// <summary>
        /// 当日已用流水号
        /// </summary>
        public int SERIAL { get; set; }
    }
}
