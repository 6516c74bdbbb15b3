using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【公告】
    /// </summary>
    public class T_OP_NOTICE : MesEntityBase
    {
        /// <summary>
        /// 公告明细
        /// </summary>
        [ForeignKey(nameof(T_OP_NOTICE_DETAIL.NOTICE_ID))]
        public ICollection<T_OP_NOTICE_DETAIL> Nav_NoticeDetails { get; set; }
    }
}
