using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.Infrastructure.Core;
using System.ComponentModel.DataAnnotations.Schema;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【随手拍】
    /// </summary>
    public class T_FM_SNAPSHOT : MesEntityBase
    {
        /// <summary>
        /// 状态
        /// </summary>
        public PFStandardStatus STATUS { get; set; }

        /// <summary>
        /// 接收人
        /// </summary>
        public Guid? ACCEPT_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 人员
        /// </summary>
        public T_FM_USER Nav_User { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<T_FM_SNAPSHOT_FILE> Nav_Files { get; set; }

        /// <summary>
        /// 待办
        /// </summary>
        [NotMapped]
        public Guid TaskID { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        [NotMapped]
        public string CREATER_NAME { get; set; }
    }
}
