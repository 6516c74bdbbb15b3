/*
 * Shift class entity with a name, a remark and its list of detail rows.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【CLASS】
    /// </summary>
    public class T_FM_CLASS : MesEntityBase
    {
        /// <summary>
        /// Details are matched by their own CLASS_ID column, so each detail row points back to this
        /// class.
        /// </summary>
        [ForeignKey(nameof(T_FM_CLASS_DETAIL.CLASS_ID))]
        public List<T_FM_CLASS_DETAIL> Nav_ClassDetail { get; set; }

        public string NAME { get; set; }

        public string REMARK { get; set; }
    }
}
