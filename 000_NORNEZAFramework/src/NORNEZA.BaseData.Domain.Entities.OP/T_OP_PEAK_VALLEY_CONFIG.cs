using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【峰谷配置】
    /// </summary>
    public class T_OP_PEAK_VALLEY_CONFIG : MesEntityBase
    {
    }
}
