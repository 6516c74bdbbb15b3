using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_PRE_OPER_SCH_USER】
    /// </summary>
    public class T_FO_PRE_OPER_SCH_USER : MesEntityBase
    {

        /// <summary>
        /// DEAL_STATUS
        /// </summary>
        public int DEAL_STATUS { get; set; }

        /// <summary>
        /// PRE_OPER_SCH_ID
        /// </summary>
        public Guid? PRE_OPER_SCH_ID { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// REAL_DEPARTMENT_POST_ID
        /// </summary>
        public Guid? REAL_DEPARTMENT_POST_ID { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}
