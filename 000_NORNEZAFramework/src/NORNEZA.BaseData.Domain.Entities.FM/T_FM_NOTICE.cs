using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【通知】
    /// </summary>
    public class T_FM_NOTICE : MesEntityBase
    {
        /// <summary>
        /// 人员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// MESSAGE
        /// </summary>
        public string MESSAGE { get; set; }

        /// <summary>
        /// NOTICE_TYPE
        /// </summary>
        public int NOTICE_TYPE { get; set; }

        /// <summary>
        /// TRYCOUNT
        /// </summary>
        public int TRYCOUNT { get; set; }

        /// <summary>
        /// TEL
        /// </summary>
        public string TEL { get; set; }

        /// <summary>
        /// NOTICE_STATUS
        /// </summary>
        public NORNEZA.BaseData.Domain.Enums.FMNoticeStatus NOTICE_STATUS { get; set; }

        /// <summary>
        /// Message_TYPE
        /// </summary>
        public int Message_TYPE { get; set; }

        /// <summary>
        /// 批次
        /// </summary>
        public Guid? KEY { get; set; }

        /// <summary>
        /// 短信类型
        /// </summary>
        public NORNEZA.BaseData.Domain.Enums.NOTICETYPE NOTICETYPE { get; set; }

        /// <summary>
        /// 短信模板
        /// </summary>
        public string TEMPLATE_ID { get; set; }

        /// <summary>
        /// 来源表
        /// </summary>
        public string TABLENAME { get; set; }

        /// <summary>
        /// 来源数据
        /// </summary>
        public Guid? DATA_ID { get; set; }

        /// <summary>
        /// 人员姓名
        /// </summary>
        public string USERNAME { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string TITLE { get; set; }

        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime? ENDDT { get; set; }
    }
}
