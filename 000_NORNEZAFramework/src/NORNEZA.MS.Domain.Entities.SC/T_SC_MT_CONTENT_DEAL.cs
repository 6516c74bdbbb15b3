using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_MT_CONTENT_DEAL
    /// </summary>
    public class T_SC_MT_CONTENT_DEAL : MesEntityBase
    {
    

        /// <summary>
        /// 会议意见
        /// </summary>
        public Guid? CONTENT_ID { get; set; }

        /// <summary>
        /// 会议意见
        /// </summary>
        [ForeignKey(nameof(CONTENT_ID))]
        public T_SC_MT_CONTENT Nav_Content { get; set; }

        /// <summary>
        /// 选项
        /// </summary>
        public string NAME { get; set; }
    

        /// <summary>
        /// 选项内容
        /// </summary>
        public string CONTENTDETAIL { get; set; }

        /// <summary>
        /// 分值
        /// </summary>
        public decimal PERSCORE { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int CONTENT_DEAL_NO { get; set; }
    }
}
