using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业任务识别表
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY : MesEntityBase
    {
    }
}
