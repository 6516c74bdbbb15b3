using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_POST】
    /// </summary>
    public class T_FM_POST : MesEntityBase
    {
    }
}
