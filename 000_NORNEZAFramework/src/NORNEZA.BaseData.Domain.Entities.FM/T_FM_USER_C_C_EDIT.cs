using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_C_C_EDIT】
    /// </summary>
    public class T_FM_USER_C_C_EDIT : MesEntityBase
    {
    }
}
