using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 附属文件
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH_ANALYZE_FILE : MesEntityBase
    {
    }
}
