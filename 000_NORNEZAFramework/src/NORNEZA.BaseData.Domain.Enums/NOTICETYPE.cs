using System.ComponentModel;

namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 短信通知类型（描述为短信模板）
    /// </summary>
    public enum NOTICETYPE
    {
        /// <summary>
        /// OA
        /// </summary>
        [Description("OA")]
        OA = 0,
    }
}
