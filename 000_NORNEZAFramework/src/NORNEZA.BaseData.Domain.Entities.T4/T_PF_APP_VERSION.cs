using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.T4
{
    /// <summary>
    /// T_PF_APP_VERSION
    /// </summary>
    public class T_PF_APP_VERSION : MesEntityBase
    {
        /// <summary>
        /// UPGRADE
        /// </summary>
        public int UPGRADE { get; set; }

        /// <summary>
        /// Nav_Files
        /// </summary>
        public List<T_PF_APP_VERSION_FILE> Nav_Files { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string CODE { get; set; }


        /// <summary>
        /// 更新内容
        /// </summary>
        public string REMARK { get; set; }
    }
}
