/*
 * Pairs a risk level label with a count.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_RISK_LEVEL_PROPORTION : MesEntityBase
    {
        /// <summary>
        /// 风险等级
        /// </summary>
        public string RISK_LEVEL { get; set; }



        /// <summary>
        /// 数量
        /// </summary>
        public int COUNT { get; set; }
    }
}
