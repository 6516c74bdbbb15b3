using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【BASE_CONFIG】
    /// </summary>
    public class T_FM_BASE_CONFIG : MesEntityBase
    {
        public int CALENDAR_DAYS { get; set; }

        /// <summary>
        /// SYS_NAME
        /// </summary>
        public string SYS_NAME { get; set; }

        /// <summary>
        /// TEL
        /// </summary>
        public string TEL { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 标志图片ID
        /// </summary>
        public Guid? LOGO_ID { get; set; }
    }
}
