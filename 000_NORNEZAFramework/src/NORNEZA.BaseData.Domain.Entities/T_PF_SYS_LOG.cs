using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_SYS_LOG
    /// </summary>
    public class T_PF_SYS_LOG : MesEntityBase
    {
        /// <summary>
        /// LOG_TYPE
        /// </summary>
        public int LOG_TYPE { get; set; }

        /// <summary>
        /// USER_ID
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// LOG_TIME
        /// </summary>
        public DateTime? LOG_TIME { get; set; }

        /// <summary>
        /// FORM_CODE
        /// </summary>
        public string FORM_CODE { get; set; }

        /// <summary>
        /// TITLE
        /// </summary>
        public string TITLE { get; set; }

        /// <summary>
        /// CONTENT
        /// </summary>
        public string CONTENT { get; set; }

        /// <summary>
        /// DATA
        /// </summary>
        public string DATA { get; set; }


        /// <summary>
        /// 日志内容
        /// </summary>
        public string LOG_DATA { get; set; }

        /// <summary>
        /// 扩展数据
        /// </summary>
        public string EXT_DATA { get; set; }

        /// <summary>
        /// 日志标题
        /// </summary>
        public string LOG_TITLE { get; set; }

        /// <summary>
        /// 日志表单ID
        /// </summary>
        public Guid? LOG_FORM_ID { get; set; }
    }
}
