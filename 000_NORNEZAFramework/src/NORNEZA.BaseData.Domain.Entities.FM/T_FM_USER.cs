using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// T_FM_USER
    /// </summary>
    public class T_FM_USER : MesEntityBase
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
        /// ENABLE_STATUS
        /// </summary>
        public int ENABLE_STATUS { get; set; }

        /// <summary>
        /// DEPARTMENT_ID
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// Nav_UserSignFiles
        /// </summary>
        public List<T_FM_USER_SIGNFILE> Nav_UserSignFiles { get; set; }

        /// 密码（MD5）
        /// </summary>
        public string PASSWORD { get; set; }


        public Guid? APPROVE_ROLE_ID { get; set; }



        [ForeignKey(nameof(APPROVE_ROLE_ID))]
        public T_PF_APPROVAL_ROLE Nav_ApproveRole { get; set; }



        public T_FM_PERSON Nav_Person { get; set; }



        [ForeignKey(nameof(T_FM_USER_PRODUCTION_UNIT.USER_ID))]
        public List<T_FM_USER_PRODUCTION_UNIT> Nav_ProdutionUnit { get; set; }



        public Guid? PERSON_ID { get; set; }
    }
}
