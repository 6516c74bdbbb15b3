namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 单据状态
    /// </summary>
    public enum FOPreMeetingStatusEnum
    {
        /// <summary>
        /// 草稿
        /// </summary>
        Draft = 0,
        /// <summary>
        /// 未执行
        /// </summary>
        UnPreExecute = 0,
        /// <summary>
        /// 未提交
        /// </summary>
        UnSubmit = 0,
        /// <summary>
        /// 发布
        /// </summary>
        Publish = 1,
        /// <summary>
        /// 已发布
        /// </summary>
        ALREADY_RELEASED = 1,
        /// <summary>
        /// 待处理
        /// </summary>
        WaitProcess = 2,
        /// <summary>
        /// 待办理
        /// </summary>
        WaitHandle = 2,
        /// <summary>
        /// 待办显示
        /// </summary>
        ShowTask = 2,
        /// <summary>
        /// 审批中
        /// </summary>
        Approve = 3,
        /// <summary>
        /// 待审批
        /// </summary>
        WaitApprove = 3,
        /// <summary>
        /// 审批通过
        /// </summary>
        Approved = 4,
        /// <summary>
        /// 审批未通过
        /// </summary>
        Nopass = 5,
        /// <summary>
        /// 驳回
        /// </summary>
        Reject = 5,
        /// <summary>
        /// 退回修改
        /// </summary>
        GoFix = 5,
        /// <summary>
        /// 归档
        /// </summary>
        Archive = 6,
        /// <summary>
        /// 完成
        /// </summary>
        Finish = 7,
        /// <summary>
        /// 结束
        /// </summary>
        End = 7,
    
        /// <summary>
        /// 草稿
        /// </summary>
        草稿 = 0,
        /// <summary>
        /// 待提交
        /// </summary>
        待提交 = 0,
        /// <summary>
        /// 已发布
        /// </summary>
        已发布 = 1,
        /// <summary>
        /// 待审批
        /// </summary>
        待审批 = 3,
        /// <summary>
        /// 审批中
        /// </summary>
        审批中 = 3,
        /// <summary>
        /// 已审批
        /// </summary>
        已审批 = 4,
        /// <summary>
        /// 审批完成
        /// </summary>
        审批完成 = 4,
        /// <summary>
        /// 已驳回
        /// </summary>
        已驳回 = 5,
        /// <summary>
        /// 退回
        /// </summary>
        退回 = 5,


        /// <summary>
        /// 保存
        /// </summary>
        保存 = 0,

        /// <summary>
        /// 提交，等待参会人员签到
        /// </summary>
        提交 = 1,

        /// <summary>
        /// 参会人员全部签到
        /// </summary>
        已阅 = 7,



        /// <summary>
        /// 保存
        /// </summary>
        Save = 1,



        /// <summary>
        /// 编辑中
        /// </summary>
        Edited = 2,



        /// <summary>
        /// 流转中
        /// </summary>
        Process = 3,



        /// <summary>
        /// 审批中
        /// </summary>
        APPROVEDING = 4,



        /// <summary>
        /// 审核中
        /// </summary>
        AuditProcess = 6,



        /// <summary>
        /// 已生效
        /// </summary>
        ENABLED = 8,



        /// <summary>
        /// 状态9
        /// </summary>
        STATUS_9 = 9,



        /// <summary>
        /// 状态11
        /// </summary>
        STATUS_11 = 11,



        /// <summary>
        /// 已驳回
        /// </summary>
        Rejected = 12,



        /// <summary>
        /// 未发布
        /// </summary>
        NotPublished = 13,



        /// <summary>
        /// 已发布
        /// </summary>
        Published = 14,



        /// <summary>
        /// 阅读完成
        /// </summary>
        ReadComplete = 15,
    }
}
