using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 发布范围基本选择
    /// </summary>
    public class T_HM_NOTICE_RELEASE_DEPARTMENT : MesEntityBase
    {
    }
}
