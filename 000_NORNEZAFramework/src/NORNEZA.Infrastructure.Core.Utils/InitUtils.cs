using System.Text;

namespace NORNEZA.Infrastructure.Core.Utils
{
    /// <summary>
    /// 启动时的初始化
    /// </summary>
    public static class InitUtils
    {
        /// <summary>
        /// 注册 GB2312 等代码页编码，供导入导出与外部接口使用
        /// </summary>
        public static void Init()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}
