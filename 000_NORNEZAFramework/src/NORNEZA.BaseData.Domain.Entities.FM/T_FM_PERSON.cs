/*
 * Person record with a name, an optional post and department, and an inverse link to the user
 * account.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【PERSON】
    /// </summary>
    public class T_FM_PERSON : MesEntityBase
    {
        public string NAME { get; set; }

        public T_FM_USER_POST Nav_Post { get; set; }

        public Guid? POST_ID { get; set; }

        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// Bound to this entity's own DEPARTMENT_ID, so the person row holds the key and the
        /// department is the principal side.
        /// </summary>
        [ForeignKey(nameof(DEPARTMENT_ID))]
        public T_FM_DEPARTMENT Nav_DepartMent { get; set; }

        /// <summary>
        /// Nav_User（PERSON_ID 指向本人员的用户）
        /// </summary>
        [InverseProperty(nameof(T_FM_USER.Nav_Person))]
        public T_FM_USER Nav_User { get; set; }
    }
}
