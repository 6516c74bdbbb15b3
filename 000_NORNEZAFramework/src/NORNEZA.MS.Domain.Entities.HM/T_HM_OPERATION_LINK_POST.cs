using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 【T_HM_OPERATION_LINK_POST】
    /// 作业内容岗位表
    /// </summary>
    public class T_HM_OPERATION_LINK_POST : MesEntityBase
    {
    }
}
