/*
 * Auto-print record entity on MesEntityBase that adds only an integer print status.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【AUTO_PRINT_RECORD】
    /// </summary>
    public class T_FM_AUTO_PRINT_RECORD : MesEntityBase
    {
        public int PRINT_STATUS { get; set; }
    }
}
