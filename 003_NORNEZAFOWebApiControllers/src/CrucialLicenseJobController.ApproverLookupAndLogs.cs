/*
 * Picks the user who should approve a step of an approval flow, and writes log entries when a flow
 * finds no approver or loses detail rows. GetApproveUser either matches users by approval role or
 * walks up the login user's department chain. GetDepartmentId builds that chain by recursing
 * through PARENT_ID from the user's own department up to the root. GetApproveNodes drops the
 * lowest-NUM detail rows until the lowest remaining row has the APPROVEZ status, and keeps a JSON
 * copy of the list from before the first drop. LogApprove and LogApproveDetailReduce serialize the
 * flow, strip default-valued fields from the JSON text and pass the result to SysLogService.AddLog
 * under code PF119.
 */
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.FO;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using NORNEZA.Infrastructure.Api;
using Newtonsoft.Json.Linq;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.MS.Domain.Enums;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// 紧急作业票
    /// </summary>
    public partial class CrucialLicenseJobController : AuthorizeApiController<T_FO_CRUCIAL_LICENSE_JOB>
    {
        /// <summary>
        /// 获取审核人
        /// </summary>
        /// <param name="approveTempDetail">流程设置</param>
        /// <param name="users"></param>
        /// <param name="loginUserId">登录人</param>
        /// <returns></returns>
        private Guid? GetApproveUser(T_PF_APPROVE_TEMP_DETAIL approveTempDetail, List<T_FM_USER> users, Guid loginUserId)
        {
            // Stays null when no branch finds anyone, so callers must handle a null result.
            Guid? approveUserId = null;

            //业务流
            if (approveTempDetail.DEPARTMENT_TYPE == (int)ENUM_APPROVE_TEMP_DEPARTMENT_TYPE.SERVICE)
            {
                //指定角色审批
                var approveIds = users.Where(x => x.APPROVE_ROLE_ID == approveTempDetail.APPROVE_ROLE_ID).Select(t => t.ID).ToList();
                // Service flow: no user holds the step's role, so a fallback is used only for the
                // 安环部负责人 role; for any other role the result stays null.
                if (approveIds.Count() == 0)
                {
                    //指定角色1的时候,没有安环部负责人，就取安环部负责人，没有就取分管领导
                    if (approveTempDetail.Nav_ApproveRole.NAME == "安环部负责人")
                    {
                        // Matches an enabled department of type DEPARTMENT by name fragment;
                        // GetEntity returns a single match even if several departments fit.
                        var departmentHSE = this.GetEntity<T_FM_DEPARTMENT>(t => (t.NAME.Contains("安全环保")
                                                                               || t.NAME.Contains("安环部"))
                                                                                && t.DEPARTMENT_TYPE == (int)ENUM_COMMON_DEPARTMENT_TYPE.DEPARTMENT
                                                                                && t.ENABLE_STATUS == (int)ENUM_BASE_ENABLE_STATUS.ENABLE);

                        if (departmentHSE != null)
                        {
                            // The department's USER_ID wins over CHARGEUSER_ID; if both are null,
                            // the result stays null.
                            if (departmentHSE.USER_ID != null)
                                approveUserId = departmentHSE.USER_ID;
                            else if (departmentHSE.CHARGEUSER_ID != null)
                                approveUserId = departmentHSE.CHARGEUSER_ID;
                        }
                    }
                }
                else
                {
                    // With exactly one holder of the role, that user is chosen without looking at
                    // departments.
                    if (approveIds.Count() == 1)
                    {
                        approveUserId = approveIds.FirstOrDefault();
                    }
                    else
                    {
                        // Several users hold the role, so the choice narrows to whoever is charge
                        // user of a department above the login user.
                        var user = users.FirstOrDefault(t => t.ID == loginUserId);

                        if (user.DEPARTMENT_ID != null)
                        {
                            var departmentIds = new List<Guid>();
                            // departmentIds ends up ordered from the user's own department up to
                            // the root.
                            GetDepartmentId(user.DEPARTMENT_ID.Value, ref departmentIds);
                            if (departmentIds.Any())
                            {
                                // Returns one department from the chain that is not of SERVICE
                                // type and whose CHARGEUSER_ID is among the role holders; which
                                // one is chosen when several match depends on GetEntity, not on
                                // chain order.
                                var departmentParent = GetEntity<T_FM_DEPARTMENT>(t => departmentIds.Contains(t.ID)
                                                                                     && t.DEPARTMENT_TYPE != (int)ENUM_COMMON_DEPARTMENT_TYPE.SERVICE
                                                                                     && approveIds.Contains((Guid)t.CHARGEUSER_ID));

                                if (departmentParent != null)
                                    approveUserId = departmentParent.CHARGEUSER_ID;
                            }
                        }
                    }
                }
            }
            //管理流
            else
            {
                // Management flow: each department in the chain, starting with the login user's
                // own, is checked in turn until an approver is found.
                var user = users.FirstOrDefault(t => t.ID == loginUserId);

                if (user.DEPARTMENT_ID != null)
                {
                    var departmentIds = new List<Guid>();
                    GetDepartmentId(user.DEPARTMENT_ID.Value, ref departmentIds);
                    if (departmentIds.Any())
                    {
                        // Both roles are loaded once before the loop; if a role is missing, the
                        // fallback branches that need it are skipped.
                        var charge = GetEntity<T_PF_APPROVAL_ROLE>(t => t.NAME == "安环部负责人");
                        var chargeSafe = GetEntity<T_PF_APPROVAL_ROLE>(t => t.NAME == "安环部安全员");
                        // Example: a user in team T, under department D, under company C, gives
                        // [T, D, C]. T is checked first, and D only if T produced no approver.
                        foreach (var item in departmentIds)
                        {
                            // A user holding the step's own role inside the current department
                            // wins right away (see the else branch below).
                            var userDepart = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == approveTempDetail.APPROVE_ROLE_ID && x.DEPARTMENT_ID == item);
                            if (userDepart == null)
                            {
                                // A 部门负责人 step with no holder in this department falls back first
                                // to the 安环部负责人 role holder of the same department.
                                if (approveTempDetail.DEPARTMENT_TYPE == (int)ENUM_APPROVE_TEMP_DEPARTMENT_TYPE.MANAGEMENT && approveTempDetail.Nav_ApproveRole != null && approveTempDetail.Nav_ApproveRole.NAME == "部门负责人")
                                {
                                    if (charge != null)
                                    {
                                        var userCharge = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == charge.ID && x.DEPARTMENT_ID == item);
                                        if (userCharge == null)
                                        {
                                            var userCurrent = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == approveTempDetail.APPROVE_ROLE_ID && x.DEPARTMENT_ID == item);
                                            if (userCurrent != null)
                                            {
                                                approveUserId = userCurrent.ID;
                                                break;
                                            }
                                            else if (user.Nav_Department != null && user.Nav_Department.DEPARTMENT_TYPE == (int)ENUM_COMMON_DEPARTMENT_TYPE.DEPARTMENT)
                                            {
                                                // Falls back to the login user's own department (not
                                                // the loop's current one), using USER_ID before
                                                // CHARGEUSER_ID, and stops the loop once that
                                                // department is loaded.
                                                var departModel = GetEntity<T_FM_DEPARTMENT>(user.DEPARTMENT_ID.Value);
                                                if (departModel != null)
                                                {
                                                    if (departModel.USER_ID != null)
                                                        approveUserId = departModel.USER_ID;
                                                    else if (departModel.CHARGEUSER_ID != null)
                                                        approveUserId = departModel.CHARGEUSER_ID;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            approveUserId = userCharge == null ? null : userCharge.ID;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // When the 安环部负责人 role does not exist, the search moves on
                                        // to the parent department.
                                        continue;
                                    }
                                }
                                else if (approveTempDetail.DEPARTMENT_TYPE == (int)ENUM_APPROVE_TEMP_DEPARTMENT_TYPE.MANAGEMENT && approveTempDetail.Nav_ApproveRole != null && approveTempDetail.Nav_ApproveRole.NAME == "部门安全员")
                                {
                                    // A 部门安全员 step falls back in the same way to the 安环部安全员 holder
                                    // of the current department; when nothing is found, the loop
                                    // goes on to the next department.
                                    if (chargeSafe != null)
                                    {
                                        var userSafeCharge = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == chargeSafe.ID && x.DEPARTMENT_ID == item);
                                        if (userSafeCharge == null)
                                        {
                                            var userSafe = users.FirstOrDefault(x => x.APPROVE_ROLE_ID == approveTempDetail.APPROVE_ROLE_ID && x.DEPARTMENT_ID == item);
                                            if (userSafe != null)
                                            {
                                                approveUserId = userSafe.ID;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            approveUserId = userSafeCharge == null ? null : userSafeCharge.ID;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other role with no holder here moves the search to the
                                    // next department up.
                                    continue;
                                }
                            }
                            else
                            {
                                // Found a role holder in the current department; nearer
                                // departments take priority because the list runs from leaf to
                                // root.
                                approveUserId = userDepart == null ? null : userDepart.ID;
                                break;
                            }
                        }
                    }
                }
            }
            // Any branch that finds no one returns null.
            return approveUserId;
        }

        /// <summary>
        /// Appends the given department first and then its ancestors. Each step queries the
        /// department by ID and requires it to exist. Recursion ends at a department whose
        /// PARENT_ID is null.
        /// </summary>
        private void GetDepartmentId(Guid departmentId, ref List<Guid> departmentIds)
        {
            departmentIds.Add(departmentId);
            var department = GetEntity<T_FM_DEPARTMENT>(t => t.ID == departmentId);
            if (department.PARENT_ID.HasValue)
            {
                GetDepartmentId(department.PARENT_ID.Value, ref departmentIds);
            }
        }

        /// <summary>
        /// Changes the caller's list in place. On return, approveNode is the lowest-NUM row if it
        /// has APPROVEZ status, or null once the list is empty.
        /// </summary>
        private static void GetApproveNodes(List<T_PF_APPROVE_DETAIL> approveDetails, ref T_PF_APPROVE_DETAIL approveNode, ref string JsonApproveDetail)
        {
            if (approveDetails == null) return;

            // Only rows at the current minimum NUM are checked. A row with a higher NUM is not
            // looked at until every row below it has been removed.
            var approveDetail = approveDetails.FirstOrDefault(i => i.NUM == approveDetails.Min(x => x.NUM) && i.NODE_APPROVE_STATUS == (int)ENUM_PF_APPROVE_STATUS.APPROVEZ);
            if (approveDetail != null)
            {
                approveNode = approveDetail;
            }
            else
            {
                // Records the list only on the first failed level. Later recursive calls see a
                // non-empty string and keep that first snapshot.
                if (string.IsNullOrEmpty(JsonApproveDetail))
                {
                    // An empty list on entry also reaches this point and records its JSON, then
                    // returns with approveNode null.
                    JsonApproveDetail = " APPROVE_DETAIL:" + JsonConvert.SerializeObject(approveDetails);
                }

                // Removes one row with the minimum NUM per call. Example: NUMs 1 (not APPROVEZ), 2
                // (APPROVEZ), 3 gives: remove 1, recurse, and return row 2.
                approveDetail = approveDetails.FirstOrDefault(i => i.NUM == approveDetails.Min(x => x.NUM));
                approveDetails.Remove(approveDetail);
                // Cleared so that a list emptied by removals leaves no stale node.
                approveNode = null;

                // Stops the recursion once every row has been dropped.
                if (!approveDetails.Any()) return;

                GetApproveNodes(approveDetails, ref approveNode, ref JsonApproveDetail);
            }
        }

        /// <summary>
        /// 记录流程找不到审批人JSON
        /// </summary>
        /// <param name="approve"></param>
        /// <param name="loginUserId"></param>
        /// <param name="detail"></param>
        public void LogApprove(T_PF_APPROVE approve, Guid loginUserId, string detail)
        {
            //导致问题的审批流完整JSON
            var approveJson = "APPROVE:" + JsonConvert.SerializeObject(approve);
            //将审批流的多余字段去除
            string replaceString = ",\"CREATER_ID\":null,\"MODIFIER_ID\":null,\"DbConn\":null,\"Nav_Org\":null,\"TaskID\":\"00000000-0000-0000-0000-000000000000\",\"Nav_SysParams\":null";
            // Each fragment is removed only when it appears with exactly this spelling and key
            // order, so a change to the serialized shape leaves it in the text.
            string replaceString1 = ",\"ENTITY_ORG_TPYE\":0,\"FORM_ID\":null,\"FLOW_STATUS\":0,\"FLOW_SEND_STATUS\":0,\"FLOW_ID\":null";
            // Only detail is stripped; approveJson is logged with all its fields.
            detail = detail.Replace(replaceString, "").Replace(replaceString1, "")
                .Replace(",\"Nav_Approve\":null", "").Replace(",\"CONTEXT\":null", "").Replace(",\"Nav_ApproveUser\":null", "").Replace(",\"IS_DELETED\":false", "");

            // Requires approve.ORG_ID to have a value. The extra text names the callback interface
            // and DATA_ID only when CALLBACK_INTERFACE is set, and is empty otherwise.
            SysLogService.AddLog(approve.ORG_ID.Value, loginUserId, PFSysLogTypeEnum.流程错误, "PF119"
     , "审批流未找到审批人员", string.IsNullOrEmpty(approve.CALLBACK_INTERFACE) ? "" : "未执行回调：" + approve.CALLBACK_INTERFACE + "(" + approve.DATA_ID.ToString() + ")"
     , approveJson + detail);
        }

        /// <summary>
        /// 明细请求日志
        /// </summary>
        /// <param name="approve"></param>
        /// <param name="loginUserId"></param>
        /// <param name="detail"></param>
        /// <param name="appdetailsTemp"></param>
        public void LogApproveDetailReduce(T_PF_APPROVE approve, Guid loginUserId, string detail, List<T_PF_APPROVE_DETAIL> appdetailsTemp)
        {
            //导致问题的审批流完整JSON
            var approveJson = "APPROVE:" + JsonConvert.SerializeObject(approve);
            //剔除人员之前的完整审批流人员列表
            var appDetailJson = " APPROVE_DETAIL_USER:{" + JsonConvert.SerializeObject(appdetailsTemp);

            //将审批流的多余字段去除
            string replaceString = ",\"CREATER_ID\":null,\"MODIFIER_ID\":null,\"DbConn\":null,\"Nav_Org\":null,\"TaskID\":\"00000000-0000-0000-0000-000000000000\",\"Nav_SysParams\":null";
            string replaceString1 = ",\"ENTITY_ORG_TPYE\":0,\"FORM_ID\":null,\"FLOW_STATUS\":0,\"FLOW_SEND_STATUS\":0,\"FLOW_ID\":null";
            // The detail rows as they were before users were removed are stripped the same way as
            // detail, so both JSON texts drop the same default-valued fields.
            appDetailJson = appDetailJson.Replace(replaceString, "").Replace(replaceString1, "")
                .Replace(",\"Nav_Approve\":null", "").Replace(",\"CONTEXT\":null", "").Replace(",\"Nav_ApproveUser\":null", "").Replace(",\"IS_DELETED\":false", "");
            //将审批流的多余字段去除
            detail = detail.Replace(replaceString, "").Replace(replaceString1, "")
                .Replace(",\"Nav_Approve\":null", "").Replace(",\"CONTEXT\":null", "").Replace(",\"Nav_ApproveUser\":null", "").Replace(",\"IS_DELETED\":false", "");

            // Caps the snapshot at 1990 characters; for example, 2500 characters are cut to the
            // first 1990. detail and approveJson are not cut.
            if (appDetailJson.Length > 1990)
            {
                appDetailJson = appDetailJson.Substring(0, 1990);
            }

            // The capped snapshot goes into the extra-text argument, and the full flow plus the
            // stripped detail go into the data argument, under the 审批流明细减少 log type.
            SysLogService.AddLog(approve.ORG_ID.Value, loginUserId, PFSysLogTypeEnum.审批流明细减少, "PF119"
                            , "审批流明细减少", appDetailJson
                            , approveJson + detail);
        }
    }
}
