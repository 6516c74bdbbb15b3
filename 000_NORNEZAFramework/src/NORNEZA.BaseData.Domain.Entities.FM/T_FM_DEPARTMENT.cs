using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 部门
    /// </summary>
    public class T_FM_DEPARTMENT : MesEntityBase
    {
    }
}
