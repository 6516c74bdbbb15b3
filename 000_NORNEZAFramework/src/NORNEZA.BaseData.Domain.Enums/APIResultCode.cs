namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 接口结果
    /// </summary>
    public enum APIResultCode
    {
        /// <summary>
        /// 更新成功
        /// </summary>
        UpdateSuccessfully = 0,
    }
}
