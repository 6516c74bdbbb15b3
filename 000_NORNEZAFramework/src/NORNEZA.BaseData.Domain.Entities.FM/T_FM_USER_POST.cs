using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 岗位
    /// </summary>
    public class T_FM_USER_POST : MesEntityBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }
    }
}
