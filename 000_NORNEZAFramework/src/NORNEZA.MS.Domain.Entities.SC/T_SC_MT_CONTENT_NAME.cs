using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// T_SC_MT_CONTENT_NAME
    /// </summary>
    public class T_SC_MT_CONTENT_NAME : MesEntityBase
    {
    

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 会议类型
        /// </summary>
        public SCMEETINGTYPE MEETINGTYPE { get; set; }
    

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public BaseData.Domain.Enums.FMEnableStatusEnum ENABLE_STATUS { get; set; }
    }
}
