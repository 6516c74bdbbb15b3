using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_ENUM_TYPE】
    /// </summary>
    public class T_FM_ENUM_TYPE : MesEntityBase
    {
    }
}
