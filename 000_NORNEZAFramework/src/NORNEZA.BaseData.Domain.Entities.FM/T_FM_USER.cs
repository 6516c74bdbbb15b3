using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【用户】
    /// </summary>
    public class T_FM_USER : MesEntityBase
    {
        /// <summary>
        /// 密码（MD5）
        /// </summary>
        public string PASSWORD { get; set; }
    /// 【T_FM_USER】
    /// 用户
    /// </summary>
    public class T_FM_USER : MesEntityBase
    {
    }
}
