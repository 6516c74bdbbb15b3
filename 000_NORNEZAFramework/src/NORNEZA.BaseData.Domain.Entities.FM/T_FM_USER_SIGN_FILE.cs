using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【T_FM_USER_SIGN_FILE】
    /// </summary>
    public class T_FM_USER_SIGN_FILE : MesEntityBase
    {
    }
}
