using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC
{
    /// <summary>
    /// 会议纪要附件
    /// </summary>
    public class T_SC_MT_MEETING_MINUTES_FILE : MesEntityBase
    {

        /// <summary>
        /// 会议纪要
        /// </summary>
        public Guid? MEETING_MINUTES_ID { get; set; }

        /// <summary>
        /// 文件
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// 文件
        /// </summary>
        public T_PF_IMG_FILE Nav_ImgFile { get; set; }
    }
}
