using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业活动辨识文件表
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_FILE : MesEntityBase
    {
    }
}
