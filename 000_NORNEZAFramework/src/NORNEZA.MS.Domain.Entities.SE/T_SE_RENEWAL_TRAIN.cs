using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// 【T_SE_RENEWAL_TRAIN】
    /// </summary>
    public class T_SE_RENEWAL_TRAIN : MesEntityBase
    {
    

        /// <summary>
        /// 人员
        /// </summary>
        public Guid USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        [ForeignKey(nameof(USER_ID))]
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 证书类型
        /// </summary>
        public Guid? CERTIFICATE_TYPE_ID { get; set; }

        /// <summary>
        /// 证书类型
        /// </summary>
        [ForeignKey(nameof(CERTIFICATE_TYPE_ID))]
        public T_SE_CERTIFICATE_TYPE Nav_CertificateType { get; set; }

        /// <summary>
        /// 证书名称
        /// </summary>
        public string CERTIFICATE_NAME { get; set; }

        /// <summary>
        /// 证书编号
        /// </summary>
        public string CERTIFICATE_CODE { get; set; }

        /// <summary>
        /// 发证机关
        /// </summary>
        public string CERTIFICATE_AUTHORITY { get; set; }

        /// <summary>
        /// 发证日期
        /// </summary>
        public DateTime? ISSUE_DATE { get; set; }

        /// <summary>
        /// 有效期至
        /// </summary>
        public DateTime? EXPIRY_DATE { get; set; }

        /// <summary>
        /// 复审日期
        /// </summary>
        public DateTime? REVIEW_DATE { get; set; }
    }
}
