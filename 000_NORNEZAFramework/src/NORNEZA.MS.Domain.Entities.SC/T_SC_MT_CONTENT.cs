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
    /// T_SC_MT_CONTENT
    /// </summary>
    public class T_SC_MT_CONTENT : MesEntityBase
    {
    

        /// <summary>
        /// 会议类型
        /// </summary>
        public SCMEETINGTYPE MEETINGTYPE { get; set; }

        /// <summary>
        /// 会议内容
        /// </summary>
        public Guid? CONTENTNAME_ID { get; set; }

        /// <summary>
        /// 会议内容
        /// </summary>
        [ForeignKey(nameof(CONTENTNAME_ID))]
        public T_SC_MT_CONTENT_NAME Nav_ContentName { get; set; }

        /// <summary>
        /// 题型
        /// </summary>
        public CHECKTYPE CHECKTYPE { get; set; }

        /// <summary>
        /// 题目
        /// </summary>
        public string TITLE { get; set; }

        /// <summary>
        /// 选项
        /// </summary>
        public ICollection<T_SC_MT_CONTENT_DEAL> Nav_ListContentDeal { get; set; }
    

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int CONTENT_NO { get; set; }
    }
}
