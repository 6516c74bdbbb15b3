using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_APPROVE_TEMP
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

        /// <summary>
        /// APPROVE_ROLE_NAME
        /// </summary>
        public string APPROVE_ROLE_NAME { get; set; }

        /// <summary>
        /// REJECT_INTERFACE
        /// </summary>
        public string REJECT_INTERFACE { get; set; }

        /// <summary>
        /// Nav_ApproveTempDetails
        /// </summary>
        public List<T_PF_APPROVE_TEMP_DETAIL> Nav_ApproveTempDetails { get; set; }

        /// <summary>
        /// PARAM
        /// </summary>
        public string PARAM { get; set; }

        /// <summary>
        /// FORM_CODE
        /// </summary>
        public string FORM_CODE { get; set; }

        /// <summary>
        /// ENABLE_STATUS
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// CALLBACK_INTERFACE
        /// </summary>
        public string CALLBACK_INTERFACE { get; set; }
    }
}
