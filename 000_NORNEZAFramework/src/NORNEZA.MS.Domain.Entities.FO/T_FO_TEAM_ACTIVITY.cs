using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_TEAM_ACTIVITY】
    /// </summary>
    public class T_FO_TEAM_ACTIVITY : MesEntityBase
    {

        /// <summary>
        /// TA_STATUS
        /// </summary>
        public int TA_STATUS { get; set; }

        /// <summary>
        /// Nav_Taem
        /// </summary>
        [ForeignKey(nameof(TEAM_ID))]
        public T_FM_TEAM Nav_Taem { get; set; }

        /// <summary>
        /// Nav_TeamActivityUser
        /// </summary>
        public List<T_FO_TEAM_ACTIVITY_USER> Nav_TeamActivityUser { get; set; }

        /// <summary>
        /// Nav_TeamActivityFile
        /// </summary>
        public List<T_FO_TEAM_ACTIVITY_FILE> Nav_TeamActivityFile { get; set; }

        /// <summary>
        /// ACTIVITY_TIME
        /// </summary>
        public DateTime ACTIVITY_TIME { get; set; }

        /// <summary>
        /// TEAM_ID
        /// </summary>
        public Guid? TEAM_ID { get; set; }

        /// <summary>
        /// 操作：0 提交，其他为保存
        /// </summary>
        [NotMapped]
        public int OpType { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string TITLE { get; set; }

        /// <summary>
        /// 发起人
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// Nav_User
        /// </summary>
        public T_FM_USER Nav_User { get; set; }
    }
}
