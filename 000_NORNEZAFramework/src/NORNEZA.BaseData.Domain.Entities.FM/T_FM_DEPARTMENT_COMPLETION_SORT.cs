using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    public class T_FM_DEPARTMENT_COMPLETION_SORT : MesEntityBase
    {
    }
}
