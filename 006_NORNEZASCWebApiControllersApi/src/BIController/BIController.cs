using System;
using System.Collections.Generic;

namespace NORNEZA.SC.WebApi.Controllers.Api.BIController
{
    /// <summary>
    /// One row of task totals per mould name. doneCount and timeOverCount are counted out of
    /// totalCount.
    /// </summary>
    public class GroupbyMouldName
    {
        public string mouldName { get; set; }
        public int totalCount { get; set; }
        public int doneCount { get; set; }
        public int timeOverCount { get; set; }
    }
    /// <summary>
    /// Task totals per department and form. The done and overdue counts are parts of TotalCount.
    /// </summary>
    public class GroupbyDepartmentId
    {
        /// <summary>
        /// 组织ID
        /// </summary>
        public Guid? departmentId { get; set; }
        /// <summary>
        /// 组织名称
        /// </summary>
        public string departmentName { get; set; }
        /// <summary>
        /// 表单编码
        /// </summary>
        public string formCode { get; set; }
        /// <summary>
        /// 模板名称
        /// </summary>
        public string formName { get; set; }
        /// <summary>
        /// 总数
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// 完成总数
        /// </summary>
        public int doneCount { get; set; }
        /// <summary>
        /// 超时总数
        /// </summary>
        public int timeOverCount { get; set; }

    }

    /// <summary>
    /// Department row with its business lead, team leader and hierarchy level.
    /// </summary>
    public class DepartmentInfos
    {

        /// <summary>
        /// 组织名称
        /// </summary>
        public string NAME { get; set; }
        /// <summary>
        /// 业务负责人
        /// </summary>
        public string USER_NAME { get; set; }
        /// <summary>
        /// 团队长
        /// </summary>
        public string CHARGE_NAME { get; set; }
        /// <summary>
        /// 组织层级
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }

    }

    /// <summary>
    /// Approver for one level of the department hierarchy. USER_INFO holds the user details as a
    /// single string.
    /// </summary>
    public class ApproveUserInfos
    {
        /// <summary>
        /// 审核人层级
        /// </summary>
        public int DEPARTMENT_TYPE { get; set; }
        /// <summary>
        ///层级模板
        /// </summary>
        public string DEPARTMENT_NAME { get; set; }

        /// <summary>
        /// 审核角色名
        /// </summary>
        public string APPROVE_ROLE_NAME { get; set; }

        /// <summary>
        /// 审核人信息
        /// </summary>
        public string USER_INFO { get; set; }

    }

    /// <summary>
    /// Maps a department to its direct parent, by both ID and name.
    /// </summary>
    public class ParentDepartmentInfo
    {
        /// <summary>
        /// 部门父级ID
        /// </summary>
        public Guid parent_departmentId { get; set; }
        /// <summary>
        /// 部门的ID
        /// </summary>
        public Guid departmentId { get; set; }
        /// <summary>
        /// 部门的父级部门名
        /// </summary>
        public string parent_departmentName { get; set; }
        /// <summary>
        /// 部门的名字
        /// </summary>
        public string departmentName { get; set; }
    }

    /// <summary>
    /// One task that is still open, with its issue date, start, deadline and execution dates.
    /// STATUS_NAME holds only unfinished statuses.
    /// </summary>
    public class UnFinishInfo
    {
        /// <summary>
        /// 任务名
        /// </summary>
        public string NAME { get; set; }
        /// <summary>
        /// 任务下发人
        /// </summary>
        public string CREATE_NAME { get; set; }

        /// <summary>
        /// Name of the department the task belongs to.
        /// </summary>
        public string DEPARTMENT_NAME { get; set; }
        /// <summary>
        /// 任务下发日
        /// </summary>
        public DateTime? CREATE_TIME { get; set; }
        /// <summary>任务开始日期</summary>
        public DateTime? TASK_STARTDT { get; set; }

        /// <summary>任务截止日期</summary>
        public DateTime? TASK_ENDDT { get; set; }
        /// <summary>任务执行日</summary>
        public DateTime? TASK_DT { get; set; }
        /// <summary>其中状态为未完成的状态</summary>
        public string STATUS_NAME { get; set; }


    }

    /// <summary>
    /// Completion figures at two levels, shop and team. The rates are stored as doubles, set by
    /// whoever fills this row. The count fields are their inputs.
    /// </summary>
    public class GroupbyDepartmentCompletion
    {
        /// <summary>
        /// 门店ID
        /// </summary>
        public Guid? shopId { get; set; }
        /// <summary>
        /// 门店名字
        /// </summary>
        public string shopName { get; set; }
        /// <summary>
        /// 门店的统计
        /// </summary>
        public int shopTotalCount { get; set; }
        /// <summary>
        /// 门店的完成数
        /// </summary>
        public int shopDoneCount { get; set; }
        /// <summary>
        /// 门店的按时完成数
        /// </summary>
        public int shopOntimeCount { get; set; }

        /// <summary>
        /// 门店的完成情况
        /// </summary>
        public double shopDoneRate { get; set; }
        /// <summary>
        /// 门店的按时完成率
        /// </summary>
        public double shopOverDoneRate { get; set; }

        /// <summary>
        /// 组长ID
        /// </summary>
        public Guid? teamId { get; set; }
        /// <summary>
        /// 组长名字
        /// </summary>
        public string teamName { get; set; }
        /// <summary>
        /// 门店未完成的数
        /// </summary>
        public int teamUndoneCount { get; set; }
        /// <summary>
        /// 门店的统计
        /// </summary>
        public int teamTotalCount { get; set; }
        /// <summary>
        /// 门店的完成数
        /// </summary>
        public int teamDoneCount { get; set; }
        /// <summary>
        /// 门店的按时完成数
        /// </summary>
        public int teamOntimeCount { get; set; }

        /// <summary>
        /// 门店的完成情况
        /// </summary>
        public double teamDoneRate { get; set; }
        /// <summary>
        /// 门店的按时完成率
        /// </summary>
        public double teamOverDoneRate { get; set; }

        /// <summary>
        /// Period label for the row. Its format is whatever the producing query writes.
        /// </summary>
        public string month { get; set; }

        /// <summary>
        /// Display name for the row.
        /// </summary>
        public string name { get; set; }
    }

    /// <summary>
    /// Login counts grouped by department, date, channel and client version.
    /// </summary>
    public class LoginInfo
    {
        /// <summary>
        /// 部门
        /// </summary>
        public string NAME { get; set; }
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime? CREATE_TIME { get; set; }
        /// <summary>
        /// 渠道
        /// </summary>
        public string FROM { get; set; }
        /// <summary>
        /// 版本
        /// </summary>
        public string VERSION { get; set; }
        /// <summary>
        /// 统计数量
        /// </summary>
        public int QTY { get; set; }
    }
    /// <summary>
    /// Node in the department tree. deptInfos holds the child nodes, and parent_departmentId is
    /// null at the root. num counts the people in the department.
    /// </summary>
    public class DepartmentInfo
    {
        /// <summary>
        /// 部门父级ID
        /// </summary>
        public Guid? parent_departmentId { get; set; }
        /// <summary>
        /// 部门的ID
        /// </summary>
        public Guid departmentId { get; set; }
        /// <summary>
        /// 部门层级
        /// </summary>
        public int departmentType { get; set; }
        /// <summary>
        /// 部门的父级部门名
        /// </summary>
        public string departmentName { get; set; }
        /// <summary>
        /// 部门下的人员
        /// </summary>
        public int num { get; set; }
        /// <summary>
        /// 下级部门们
        /// </summary>
        public List<DepartmentInfo> deptInfos { get; set; }
    }
}
