using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【班组人员】
    /// </summary>
    public class T_FM_TEAM_PERSON : MesEntityBase
    {
        /// <summary>
        /// 班组
        /// </summary>
        public Guid TEAM_ID { get; set; }
    }
}
