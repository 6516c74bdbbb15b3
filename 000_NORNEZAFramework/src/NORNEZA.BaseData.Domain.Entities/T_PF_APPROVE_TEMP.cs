using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE_TEMP】
    /// </summary>
    public class T_PF_APPROVE_TEMP : MesEntityBase
    {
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
