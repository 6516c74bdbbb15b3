using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【班组】
    /// </summary>
    public class T_FM_TEAM : MesEntityBase
    {
        /// <summary>
        /// 班组人员
        /// </summary>
        public List<T_FM_TEAM_PERSON> Nav_TeamPersons { get; set; }
    }
}
