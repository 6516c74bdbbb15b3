using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 【T_HM_OPERATION_LINK】
    /// 作业环节信息管理
    /// </summary>
    public class T_HM_OPERATION_LINK : MesEntityBase
    {
    }
}
