using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 作业内容控制区域表
    /// </summary>
    public class T_HM_OPERATION_LINK_AREA : MesEntityBase
    {
    }
}
