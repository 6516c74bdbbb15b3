using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_QUERY_APP
    /// </summary>
    public class T_PF_QUERY_APP : MesEntityBase
    {
        /// <summary>
        /// DATA_TYPE
        /// </summary>
        public int DATA_TYPE { get; set; }

        /// <summary>
        /// DATA_VALUE
        /// </summary>
        public string DATA_VALUE { get; set; }
    }
}
