using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 部门生产单元
    /// </summary>
    public class T_FM_DEPARTMENT_PRODUCTION_UNIT : MesEntityBase
    {
    }
}
