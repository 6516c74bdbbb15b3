using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【版本】
    /// </summary>
    public class T_OP_VERSION : MesEntityBase
    {

        /// <summary>
        /// 版本号
        /// </summary>
        public string VERSION_NO { get; set; }
    }
}
