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
    }
}
