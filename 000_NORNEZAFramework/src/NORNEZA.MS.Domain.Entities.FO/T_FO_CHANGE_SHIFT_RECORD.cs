using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CHANGE_SHIFT_RECORD】
    /// </summary>
    public class T_FO_CHANGE_SHIFT_RECORD : MesEntityBase
    {

        /// <summary>
        /// SHIFT_STATUS
        /// </summary>
        public int SHIFT_STATUS { get; set; }

        /// <summary>
        /// NAME
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// Nav_AfterUsers
        /// </summary>
        public List<T_FO_CHANGE_SHIFT_RECORD_AFTER_USER> Nav_AfterUsers { get; set; }

        /// <summary>
        /// Nav_PreUsers
        /// </summary>
        public List<T_FO_CHANGE_SHIFT_RECORD_PRE_USER> Nav_PreUsers { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        public List<T_FO_CHANGE_SHIFT_RECORD_FILE> Nav_Files { get; set; }

        /// <summary>
        /// EDITOR_ID
        /// </summary>
        public Guid? EDITOR_ID { get; set; }

        /// <summary>
        /// CURRENT_CLASS_RECORD_ID
        /// </summary>
        public Guid? CURRENT_CLASS_RECORD_ID { get; set; }

        /// <summary>
        /// DEPARTMENT_POST_ID
        /// </summary>
        public Guid? DEPARTMENT_POST_ID { get; set; }

        /// <summary>
        /// CLASS_ID
        /// </summary>
        public Guid? CLASS_ID { get; set; }

        /// <summary>
        /// DEVICE_MEASURE
        /// </summary>
        public string DEVICE_MEASURE { get; set; }

        /// <summary>
        /// DEVICE_QUESTION
        /// </summary>
        public string DEVICE_QUESTION { get; set; }

        /// <summary>
        /// DEVICE_STATUS
        /// </summary>
        public int DEVICE_STATUS { get; set; }

        /// <summary>
        /// DEVICE_STORAGE
        /// </summary>
        public string DEVICE_STORAGE { get; set; }

        /// <summary>
        /// CURRENT_CLASS_STATUS
        /// </summary>
        public int CURRENT_CLASS_STATUS { get; set; }

        /// <summary>
        /// CURRENT_CLASS_QUESTION
        /// </summary>
        public string CURRENT_CLASS_QUESTION { get; set; }

        /// <summary>
        /// CURRENT_CLASS_MEASURE
        /// </summary>
        public string CURRENT_CLASS_MEASURE { get; set; }

        /// <summary>
        /// ENVIRONMENT_STATUS
        /// </summary>
        public int ENVIRONMENT_STATUS { get; set; }

        /// <summary>
        /// ENVIRONMENT_QUESTION
        /// </summary>
        public string ENVIRONMENT_QUESTION { get; set; }

        /// <summary>
        /// ENVIRONMENT_MEASURE
        /// </summary>
        public string ENVIRONMENT_MEASURE { get; set; }

        /// <summary>
        /// SUPPLIES_STATUS
        /// </summary>
        public int SUPPLIES_STATUS { get; set; }

        /// <summary>
        /// SUPPLIES_QUESTION
        /// </summary>
        public string SUPPLIES_QUESTION { get; set; }

        /// <summary>
        /// SUPPLIES_MEASURE
        /// </summary>
        public string SUPPLIES_MEASURE { get; set; }

        /// <summary>
        /// TEAM_ID
        /// </summary>
        public Guid? TEAM_ID { get; set; }

        /// <summary>
        /// CHANGE_SHIFT_TIME
        /// </summary>
        public DateTime? CHANGE_SHIFT_TIME { get; set; }
    }
}
