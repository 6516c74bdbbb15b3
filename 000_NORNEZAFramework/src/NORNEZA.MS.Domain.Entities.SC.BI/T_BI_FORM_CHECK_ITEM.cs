using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.MS.Domain.Entities.SC.BI
{
    /// <summary>
    /// 表单检查项
    /// </summary>
    public class T_BI_FORM_CHECK_ITEM : MesEntityBase
    {
    }
}
