using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_USER_TEST】
    /// </summary>
    public class T_FM_USER_TEST : MesEntityBase
    {
    }
}
