using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 审批回调服务
    /// </summary>
    public interface IPFApproveCallBackService : IDomainService
    {
        /// <summary>
        /// 执行回调接口（如 "FO/FOJobEventRecord/BackUpdate"）处理数据 id
        /// </summary>
        bool CallBack(string callBackInterface, string dataId);
    }
}
