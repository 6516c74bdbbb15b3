using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// 会议主题
    /// </summary>
    public class T_SC_MT_MEETING_THEME : MesEntityBase
    {

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }
    }
}
