using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_USER_SIGNFILE】
    /// </summary>
    public class T_FM_USER_SIGNFILE : MesEntityBase
    {
    }
}
