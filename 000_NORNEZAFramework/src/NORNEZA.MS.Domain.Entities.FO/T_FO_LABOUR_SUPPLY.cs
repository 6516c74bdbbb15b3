using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.FO
{
    /// <summary>
    /// 【T_FO_LABOUR_SUPPLY】
    /// </summary>
    public class T_FO_LABOUR_SUPPLY : MesEntityBase
    {
    }
}
