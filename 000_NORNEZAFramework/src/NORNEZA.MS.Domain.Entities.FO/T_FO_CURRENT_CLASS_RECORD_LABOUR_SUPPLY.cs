using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY】
    /// </summary>
    public class T_FO_CURRENT_CLASS_RECORD_LABOUR_SUPPLY : MesEntityBase
    {
    }
}
