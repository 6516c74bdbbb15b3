namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 工单办理情况（按人）
    /// </summary>
    public class TaskTableInfo
    {
        /// <summary>人员</summary>
        public string UserName { get; set; }
        /// <summary>总数</summary>
        public int AllT { get; set; }
        /// <summary>提交数</summary>
        public int SumbmitT { get; set; }
        /// <summary>接收数</summary>
        public int ReceiveT { get; set; }
        /// <summary>待办数</summary>
        public int TodoT { get; set; }
        /// <summary>超时待办数</summary>
        public int OverTimeTodoT { get; set; }
        /// <summary>完成数</summary>
        public int FinishT { get; set; }
        /// <summary>已办数</summary>
        public int DoneT { get; set; }
    }
}
