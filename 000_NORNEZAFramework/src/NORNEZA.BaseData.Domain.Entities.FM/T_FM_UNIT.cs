using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【单位】
    /// </summary>
    public class T_FM_UNIT : MesEntityBase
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
