using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【企业能源】
    /// </summary>
    public class T_FM_BASE_ENERGY : MesEntityBase
    {
    }
}
