namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// 各部门完成情况及总完成率
    /// </summary>
    public class GroupDepartmentCompletion
    {
        /// <summary>
        /// 各部门完成情况
        /// </summary>
        public List<GroupbyDepartmentCompletion> DepartmentData { get; set; }

        /// <summary>
        /// 完成率
        /// </summary>
        public double CompletionRate { get; set; }
    }
}
