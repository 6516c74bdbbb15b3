using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业活动辨识参与人员表
    /// </summary>
    public class T_HM_JOBTASK_IDENTIFY_USER : MesEntityBase
    {
    }
}
