using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_IMG_FILE_DETAIL
    /// </summary>
    public class T_PF_IMG_FILE_DETAIL : MesEntityBase
    {
    }
}
