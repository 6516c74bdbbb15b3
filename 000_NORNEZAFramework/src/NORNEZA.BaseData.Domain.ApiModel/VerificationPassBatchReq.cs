namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// VerificationPassBatchReq
    /// </summary>
    public class VerificationPassBatchReq
    {
    }
}
