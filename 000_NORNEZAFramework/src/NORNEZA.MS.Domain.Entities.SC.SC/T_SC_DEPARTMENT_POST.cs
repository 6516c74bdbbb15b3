using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SC.SC
{
    /// <summary>
    /// T_SC_DEPARTMENT_POST
    /// </summary>
    public class T_SC_DEPARTMENT_POST : MesEntityBase
    {
    

        /// <summary>
        /// 岗位
        /// </summary>
        public Guid? POST_ID { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        [ForeignKey(nameof(POST_ID))]
        public T_SC_POST Nav_Post { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid? DEPARTMENT_ID { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        [ForeignKey(nameof(DEPARTMENT_ID))]
        public T_FM_DEPARTMENT Nav_Department { get; set; }

        /// <summary>
        /// 部门下岗位
        /// </summary>
        public ICollection<T_SC_DEPARTMENT_POST> Nav_Posts { get; set; }
    

        /// <summary>
        /// 上级部门岗位
        /// </summary>
        public Guid? DEPT_ID { get; set; }

        /// <summary>
        /// 上级部门岗位
        /// </summary>
        [ForeignKey(nameof(DEPT_ID))]
        public T_SC_DEPARTMENT_POST Nav_Dept { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        public Guid? DEPOST_ID { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        [ForeignKey(nameof(DEPOST_ID))]
        public T_SC_POST Nav_Depost { get; set; }
    }
}
