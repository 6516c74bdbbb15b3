/*
 * User account entity that links a login code and name to a person record, a department, an
 * approval role, a superior user, production units and signature images. Nav_UserSignFiles gathers
 * T_FM_USER_SIGN_FILE rows by their USER_ID, and Nav_CHARGE_USER points to another T_FM_USER
 * through CHARGE_USER_ID. Scalar fields such as phone, ID card number, certificate data, entry
 * time and TYPE are stored directly on the row.
 */
using System.Collections.Generic;
using NORNEZA.BaseData.Domain.Entities;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【用户】
    /// </summary>
    public class T_FM_USER : MesEntityBase
    {
        /// <summary>
        /// Optional approval role, and the key that Nav_ApproveRole is bound to explicitly.
        /// </summary>
        public Guid? APPROVE_ROLE_ID { get; set; }

        /// <summary>
        /// Account code string.
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// Nullable; a user may have no department.
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// ENABLE_STATUS._0ENABLE defines 0 as enabled.
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        public string NAME { get; set; }

        /// <summary>
        /// The ForeignKey attribute binds this navigation to APPROVE_ROLE_ID.
        /// </summary>
        [ForeignKey(nameof(APPROVE_ROLE_ID))]
        public T_PF_APPROVAL_ROLE Nav_ApproveRole { get; set; }

        /// <summary>
        /// Unlike Nav_ApproveRole, this navigation has no ForeignKey attribute.
        /// </summary>
        public T_FM_PERSON Nav_Person { get; set; }

        /// <summary>
        /// Production unit rows whose USER_ID equals this user's key.
        /// </summary>
        [ForeignKey(nameof(T_FM_USER_PRODUCTION_UNIT.USER_ID))]
        public List<T_FM_USER_PRODUCTION_UNIT> Nav_ProdutionUnit { get; set; }

        /// <summary>
        /// Nullable link to the person record behind this account.
        /// </summary>
        public Guid? PERSON_ID { get; set; }

        /// <summary>
        /// 负责人（上级）
        /// </summary>
        public Guid? CHARGE_USER_ID { get; set; }

        /// <summary>
        /// Nav_CHARGE_USER
        /// </summary>
        public T_FM_USER Nav_CHARGE_USER { get; set; }

        /// 密码（MD5）
        /// </summary>
        public string PASSWORD { get; set; }

        /// <summary>
        /// Nav_Department
        /// </summary>
        public T_FM_DEPARTMENT Nav_Department { get; set; }

        /// <summary>
        /// Nav_UserSignFiles
        /// </summary>
        [ForeignKey("USER_ID")]
        public List<T_FM_USER_SIGN_FILE> Nav_UserSignFiles { get; set; }
    

        /// <summary>
        /// 入职时间
        /// </summary>
        public DateTime? ENTRYTIME { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string ID_CARD { get; set; }



        /// <summary>
        /// IS_IN_DETAIL
        /// </summary>
        public bool IS_IN_DETAIL { get; set; }



        /// <summary>
        /// CERTIFICATE_NUMBER
        /// </summary>
        public string CERTIFICATE_NUMBER { get; set; }



        /// <summary>
        /// CERTIFICATE_NAME
        /// </summary>
        public string CERTIFICATE_NAME { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string PHONE { get; set; }

        /// <summary>
        /// 用户类型
        /// </summary>
        public string TYPE { get; set; }
    }
}
