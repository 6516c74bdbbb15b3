using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE_TEMP_DETAIL】
    /// </summary>
    public class T_PF_APPROVE_TEMP_DETAIL : MesEntityBase
    {
        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }


        /// <summary>
        /// DEFAULT_APPROVE_USER_ID
        /// </summary>
        public Guid? DEFAULT_APPROVE_USER_ID { get; set; }


        /// <summary>
        /// APPROVE_TEMP_ID
        /// </summary>
        public Guid? APPROVE_TEMP_ID { get; set; }


        /// <summary>
        /// NUM
        /// </summary>
        public int NUM { get; set; }
    }
}
