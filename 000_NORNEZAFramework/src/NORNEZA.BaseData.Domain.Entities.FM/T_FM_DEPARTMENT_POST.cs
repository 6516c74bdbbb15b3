/*
 * Department post entity that owns the users assigned to it.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【DEPARTMENT_POST】
    /// </summary>
    public class T_FM_DEPARTMENT_POST : MesEntityBase
    {
        /// <summary>
        /// Loaded through the DEPARTMENT_POST_ID column on each user row.
        /// </summary>
        [ForeignKey(nameof(T_FM_DEPARTMENT_POST_USER.DEPARTMENT_POST_ID))]
        public List<T_FM_DEPARTMENT_POST_USER> Nav_Users { get; set; }
    }
}
