using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_TREE_COLUMN
    /// </summary>
    public class T_PF_TREE_COLUMN : MesEntityBase
    {
        /// <summary>
        /// ENUM
        /// </summary>
        public string ENUM { get; set; }
    }
}
