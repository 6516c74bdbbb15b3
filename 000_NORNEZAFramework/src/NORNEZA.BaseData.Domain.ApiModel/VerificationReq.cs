namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// VerificationReq
    /// </summary>
    public class VerificationReq
    {
    }
}
