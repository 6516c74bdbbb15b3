namespace NORNEZA.BaseData.Domain.ApiModel.EX
{
    /// <summary>
    /// 发送的消息
    /// </summary>
    public class SendNotificationModel
    {
        /// <summary>
        /// 接收用户
        /// </summary>
        public Guid? UserId { get; set; }

        /// <summary>
        /// 接收用户（报警）
        /// </summary>
        public List<Guid> UserIds { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 组织
        /// </summary>
        public Guid? OrgId { get; set; }

        /// <summary>
        /// CheckOrgType
        /// </summary>
        public int CheckOrgType { get; set; }

        /// <summary>
        /// ShowInfoType
        /// </summary>
        public int ShowInfoType { get; set; }

        /// <summary>
        /// NotificatoinType
        /// </summary>
        public int NotificatoinType { get; set; }
    }
}
