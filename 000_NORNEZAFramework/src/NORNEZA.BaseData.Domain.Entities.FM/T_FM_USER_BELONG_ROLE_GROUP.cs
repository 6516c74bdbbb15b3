using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_BELONG_ROLE_GROUP】
    /// </summary>
    public class T_FM_USER_BELONG_ROLE_GROUP : MesEntityBase
    {
    }
}
