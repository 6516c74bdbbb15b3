using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_PRE_OPER_SCH】
    /// </summary>
    public class T_FO_PRE_OPER_SCH : MesEntityBase
    {

        /// <summary>
        /// FORM_STATUS
        /// </summary>
        public int FORM_STATUS { get; set; }

        /// <summary>
        /// Nav_PreOperSchUser
        /// </summary>
        public List<T_FO_PRE_OPER_SCH_USER> Nav_PreOperSchUser { get; set; }

        /// <summary>
        /// FILE_NAME
        /// </summary>
        public string FILE_NAME { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// Nav_PreOperSchFile
        /// </summary>
        public List<T_FO_PRE_OPER_SCH_FILE> Nav_PreOperSchFile { get; set; }

        /// <summary>
        /// LANUNCH_TIME
        /// </summary>
        public DateTime? LANUNCH_TIME { get; set; }

        /// <summary>
        /// LANUNCH_USER_ID
        /// </summary>
        public Guid? LANUNCH_USER_ID { get; set; }

        /// <summary>
        /// PUBLISH
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }
    }
}
