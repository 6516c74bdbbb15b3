using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 工作环节评估风险表
    /// </summary>
    public class T_HM_OPERATION_LINK_EVALUATE_RISK : MesEntityBase
    {
    }
}
