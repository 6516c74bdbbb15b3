using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【接口】
    /// </summary>
    public class T_FM_API : MesEntityBase
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }
    }
}
