using NORNEZA.BaseData.Domain.Entities.FM;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CURRENT_CLASS_RECORD】
    /// </summary>
    public class T_FO_CURRENT_CLASS_RECORD : MesEntityBase
    {

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// EDITOR_ID
        /// </summary>
        public Guid? EDITOR_ID { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        public List<T_FO_CURRENT_CLASS_RECORD_FILE> Nav_Files { get; set; }

        /// <summary>
        /// Nav_LabourSupplies
        /// </summary>
        public List<T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY> Nav_LabourSupplies { get; set; }

        /// <summary>
        /// PUBLISH
        /// </summary>
        [NotMapped]
        public string PUBLISH { get; set; }

        /// <summary>
        /// CHARGE_USER_ID
        /// </summary>
        public Guid? CHARGE_USER_ID { get; set; }

        /// <summary>
        /// CURRENT_CLASS_STATUS
        /// </summary>
        public int CURRENT_CLASS_STATUS { get; set; }

        /// <summary>
        /// DEVICE_STATUS
        /// </summary>
        public int DEVICE_STATUS { get; set; }

        /// <summary>
        /// ENVIRONMENT_STATUS
        /// </summary>
        public int ENVIRONMENT_STATUS { get; set; }

        /// <summary>
        /// SUPPLIES_STATUS
        /// </summary>
        public int SUPPLIES_STATUS { get; set; }

        /// <summary>
        /// SHIFT_STATUS
        /// </summary>
        public int SHIFT_STATUS { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// RECORD_DATE
        /// </summary>
        public DateTime RECORD_DATE { get; set; }

        /// <summary>
        /// AUDIT_DATE
        /// </summary>
        public DateTime? AUDIT_DATE { get; set; }

        /// <summary>
        /// CLASS_ID
        /// </summary>
        public Guid? CLASS_ID { get; set; }

        /// <summary>
        /// CLASS_TEAM_ID
        /// </summary>
        public Guid? CLASS_TEAM_ID { get; set; }

        /// <summary>
        /// NEXT_CLASS_TEAM_ID
        /// </summary>
        public Guid? NEXT_CLASS_TEAM_ID { get; set; }

        /// <summary>
        /// DEPARTMENT_POST_ID
        /// </summary>
        public Guid? DEPARTMENT_POST_ID { get; set; }

        /// <summary>
        /// REMARK
        /// </summary>
        public string REMARK { get; set; }

        /// <summary>
        /// Nav_Users
        /// </summary>
        public List<T_FO_CURRENT_CLASS_RECORD_USER> Nav_Users { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// AUDIT_OPINION
        /// </summary>
        public string AUDIT_OPINION { get; set; }

        /// <summary>
        /// DEVICE_MEASURE
        /// </summary>
        public string DEVICE_MEASURE { get; set; }

        /// <summary>
        /// DEVICE_QUESTION
        /// </summary>
        public string DEVICE_QUESTION { get; set; }

        /// <summary>
        /// DEVICE_STORAGE
        /// </summary>
        public string DEVICE_STORAGE { get; set; }

        /// <summary>
        /// CURRENT_CLASS_QUESTION
        /// </summary>
        public string CURRENT_CLASS_QUESTION { get; set; }

        /// <summary>
        /// CURRENT_CLASS_MEASURE
        /// </summary>
        public string CURRENT_CLASS_MEASURE { get; set; }

        /// <summary>
        /// ENVIRONMENT_QUESTION
        /// </summary>
        public string ENVIRONMENT_QUESTION { get; set; }

        /// <summary>
        /// ENVIRONMENT_MEASURE
        /// </summary>
        public string ENVIRONMENT_MEASURE { get; set; }

        /// <summary>
        /// SUPPLIES_QUESTION
        /// </summary>
        public string SUPPLIES_QUESTION { get; set; }

        /// <summary>
        /// SUPPLIES_MEASURE
        /// </summary>
        public string SUPPLIES_MEASURE { get; set; }

        /// <summary>
        /// Nav_Team
        /// </summary>
        [ForeignKey(nameof(CLASS_TEAM_ID))]
        public T_FM_TEAM Nav_Team { get; set; }

        /// <summary>
        /// Nav_Class
        /// </summary>
        public T_FM_CLASS Nav_Class { get; set; }
    }
}
