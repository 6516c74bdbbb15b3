using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ORGANIZATION】
    /// </summary>
    public class T_FM_ORGANIZATION : TreeEntityBase<T_FM_ORGANIZATION>
    {
        public string NAME { get; set; }
    }
}
