/*
 * Post record with a name, a code and an integer status.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【USER_POST】
    /// </summary>
    public class T_FM_USER_POST : MesEntityBase
    {
        /// <summary>
        /// Plain int; no range is enforced here.
        /// </summary>
        public int STATUS { get; set; }

        public string NAME { get; set; }
    

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }
    }
}
