using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【文件】
    /// </summary>
    public class T_PF_FILE : MesEntityBase
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FILE_PATH { get; set; }
    }
}
