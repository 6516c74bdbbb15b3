/*
 * Department node in a tree built on the shared tree entity base, holding name, code, sort number,
 * type and status values. It links to a charge user, a person and a user, and to lists of
 * scheduling rows, department users, production units and safety users, each of which is joined
 * through that row's DEPARTMENT_ID column. DEPARTMENT_PATH stores the department's path as text
 * alongside the tree links.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【部门】
    /// </summary>
    public class T_FM_DEPARTMENT : TreeEntityBase<T_FM_DEPARTMENT>
    {
        public Guid? CHARGE_USER_ID { get; set; }

        public int DEPARTMENT_TYPE { get; set; }

        public int ENABLE_STATUS { get; set; }

        public int? MineType { get; set; }

        public string NAME { get; set; }

        /// <summary>
        /// Bound to CHARGE_USER_ID; the CHARGEUSER_ID property further down is a separate column
        /// and is not used by this navigation.
        /// </summary>
        [ForeignKey(nameof(CHARGE_USER_ID))]
        public T_FM_USER Nav_ChargeUser { get; set; }

        [ForeignKey(nameof(T_FM_DEPARTMENT_SCHEDULING.DEPARTMENT_ID))]
        public List<T_FM_DEPARTMENT_SCHEDULING> Nav_DepartmentScheduling { get; set; }

        [ForeignKey(nameof(T_FM_DEPARTMENT_USER.DEPARTMENT_ID))]
        public List<T_FM_DEPARTMENT_USER> Nav_DepartmentUser { get; set; }

        public T_FM_PERSON Nav_Person { get; set; }

        [ForeignKey(nameof(T_FM_DEPARTMENT_PRODUCTION_UNIT.DEPARTMENT_ID))]
        public List<T_FM_DEPARTMENT_PRODUCTION_UNIT> Nav_ProdutionUnit { get; set; }

        [ForeignKey(nameof(T_FM_DEPARTMENT_SAFEUSER.DEPARTMENT_ID))]
        public List<T_FM_DEPARTMENT_SAFEUSER> Nav_SafeUser { get; set; }

        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// Not mapped, so Entity Framework never loads or stores it; it stays null unless code
        /// fills it, unlike Nav_DepartmentUser, which comes from the table.
        /// </summary>
        [NotMapped]
        public List<T_FM_DEPARTMENT_USER> Nav_UserDeparts { get; set; }

        public Guid? PERSON_ID { get; set; }

        public Guid? USER_ID { get; set; }

        /// <summary>
        /// CODE
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// 部门状态
        /// </summary>
        public int DEPARTMENT_STATUS { get; set; }


        /// <summary>
        /// CHARGEUSER_ID
        /// </summary>
        public Guid? CHARGEUSER_ID { get; set; }


        /// <summary>
        /// Nav_Parent
        /// </summary>
        public T_FM_DEPARTMENT Nav_Parent { get; set; }

        /// <summary>
        /// 部门路径
        /// </summary>
        public string DEPARTMENT_PATH { get; set; }
    }
}
