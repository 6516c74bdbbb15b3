/*
 * Serves the HTTP API for T_SC_STANDARD_CREATE records: bulk import from a request body or an
 * Excel upload, editing, revision and scrapping, loading one record for editing, and paged version
 * listings. Records that share a CODE form a version history, and the one with the newest
 * CREATE_TIME counts as current. New codes come from GetFileCode, and FullImport, FullUpdate and
 * InsertModel each extend that code by adding an offset to its last five digits. FILE_CONTENT is
 * stored with spaces and line breaks encoded as HTML, and GetEdit and OrderPagedNew decode it on
 * the way out. Changes that need approval go to MFlowPermitService.InsertApprove, which runs the
 * save in its beginApproveAction callback, while the other paths save directly inside one
 * UnifiedCommit.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.EF;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Entities.SC.SC;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq.Expressions;

namespace NORNEZA.SC.WebApi.Controllers.Api.SCController
{
    /// <summary>
    /// 制度设置
    /// </summary>
    [Route("api/SC/SCStandardCreate")]
    public class StandardCreateController : AuthorizeApiController<T_SC_STANDARD_CREATE>
    {
        /// <summary>
        /// Supplies the serial string whose first comma-separated part is passed as the first
        /// argument of InsertApprove.
        /// </summary>
        private IPFCodeRuleService CodeRuleService { get; set; }
        /// <summary>
        /// Used only in FullUpdate to build the finished-state model of the caller's notification
        /// task.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }
        /// <summary>
        /// Starts approval flows, and the record is saved only through the callback handed to it.
        /// </summary>
        private IFMFlowPermitService MFlowPermitService { get; set; }
        /// <summary>
        /// Handles the approval callbacks that are routed through BackUpdate.
        /// </summary>
        private IPFApproveCallBackService ApproveCallBackService { get; set; }

        public StandardCreateController(IPFCodeRuleService codeRuleService,
                                        IFMNotificationTaskService notificationTaskService,
                                        IFMFlowPermitService mFlowPermitService,
                                        IPFApproveCallBackService approveCallBackService)
        {
            this.CodeRuleService = codeRuleService;
            this.NotificationTaskService = notificationTaskService;
            this.MFlowPermitService = mFlowPermitService;
            this.ApproveCallBackService = approveCallBackService;
        }

        #region 初始化建档

        /// <summary>
        /// 整体初始化
        /// </summary>
        /// <param name="entity">编制实体</param>
        /// <returns></returns>
        [HttpPost("FullImport")]
        public JsonActionResult<bool> FullImport([FromBody] T_SC_STANDARD_CREATE entity)
        {
            return SafeExecute(() =>
            {
                //获取当前登录人账号ID
                var loginUserId = AppContext.CurrentSession.UserID;
                var orgId = AppContext.CurrentSession.OrgId;
                var departmentId = AppContext.CurrentSession.DepartmentID;
                // New records and their file links are gathered first, so that both lists are
                // written together in one UnifiedCommit after the loop.
                var stas = new List<T_SC_STANDARD_CREATE>();
                var files = new List<T_SC_STANDARD_CREATE_FILE>();
                var stasEntity = entity.Nav_Details;
                if (stasEntity != null && stasEntity.Any())
                {
                    // The code series comes from the TYPE of the first detail only, so every
                    // detail shares that series even if the details differ in type.
                    var keyword = new KeywordFilter
                    {
                        OrgId = orgId,
                        Keyword = stasEntity.FirstOrDefault()?.TYPE.GetInt().ToString()
                    };
                    //获取编号
                    var newCode = GetFileCode(keyword).Data;
                    // index starts at 1, so the first detail takes the serial after newCode: if
                    // newCode ends in 00007, the details get 00008, 00009 and so on. Int32.Parse
                    // throws if those last five characters are not digits.
                    var index = 1;
                    foreach (var item in stasEntity)
                    {
                        var codeRight = newCode.Substring(newCode.Length - 5);
                        var codeStart = (Int32.Parse(codeRight) + index).ToString().PadLeft(5, '0');
                        var codeNew = newCode.Substring(0, newCode.Length - 5);
                        var newtyode = codeNew + codeStart;
                        var sta = new T_SC_STANDARD_CREATE();
                        //整体导入直接发布
                        sta.STATUS = SCSystemEditStatus.Normal;
                        sta.USER_ID = loginUserId;
                        sta.DEPARTMENT_ID = item.DEPARTMENT_ID;
                        sta.VERSION = 1.0M;
                        sta.FILE_STATUS = SCSystemFileStatus.Normal;
                        sta.ORG_ID = orgId;
                        sta.CODE = newtyode;
                        sta.NAME = item.NAME;
                        sta.UNIT = item.UNIT;
                        sta.COMPILE_TIME = item.COMPILE_TIME;
                        sta.PUBLISH_TIME = item.PUBLISH_TIME;
                        sta.NOTE = item.NOTE;
                        sta.TYPE = item.TYPE;
                        sta.IMPORT_TYPE = DisableStatusEnum.Disable;
                        sta.POST_ID = item.POST_ID;
                        sta.DEPARTMENT_TYPE = item.DEPARTMENT_TYPE;
                        sta.MineType = item.MineType;
                        if (!string.IsNullOrEmpty(item.FILE_CONTENT))
                        {
                            // Spaces are encoded before line breaks because the inserted "<br />"
                            // contains a space that must stay literal. Each newline becomes a
                            // break followed by four non-breaking spaces, and GetEdit and
                            // OrderPagedNew turn that back into "\n".
                            sta.FILE_CONTENT = item.FILE_CONTENT.Replace(" ", "&nbsp;").Replace("\n", "<br />&nbsp;&nbsp;&nbsp;&nbsp;");
                        }
                        if (item.Nav_Files != null && item.Nav_Files.Any())
                        {
                            foreach (var x in item.Nav_Files)
                            {
                                // Each attached file becomes a link row that points at the new
                                // record's ID, and only the image file reference is copied.
                                var sed = new T_SC_STANDARD_CREATE_FILE();
                                sed.ORG_ID = orgId;
                                sed.STANDARD_CREATE_ID = sta.ID;
                                sed.IMG_FILE_ID = x.IMG_FILE_ID;
                                files.Add(sed);
                            }
                        }
                        index++;
                        stas.Add(sta);
                    }
                }
                entity = null;
                // Both batches are saved inside one UnifiedCommit with no separate commits. An
                // empty Nav_Details commits nothing and the call still returns true.
                UnifiedCommit(() =>
                {
                    if (stas != null && stas.Any()) BantchSaveEntityNoCommit(stas);
                    if (files != null && files.Any()) BantchSaveEntityNoCommit(files);
                });
                return true;
            });

        }

        #endregion

        #region 编辑建档

        /// <summary>
        /// 全编编辑
        /// </summary>
        /// <param name="entity">编制实体</param>
        /// <returns></returns>
        [HttpPost("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SC_STANDARD_CREATE entity)
        {
            return SafeExecute(() =>
            {
                // pars is the version given to a record that arrives without one.
                var pars = 1;
                T_FM_NOTIFICATION_TASK task = null;
                //获取当前登录人账号ID
                var loginUserId = AppContext.CurrentSession.UserID;
                var orgId = AppContext.CurrentSession.OrgId;
                var query = new KeywordFilter
                {
                    OrgId = orgId,
                    Keyword = entity.TYPE.GetInt().ToString()
                };
                var files = entity.Nav_Files;
                // Every save through this endpoint starts as NewArchives with FILE_STATUS Changed
                // and the session's user and department. The SaveAndNotify branch below can change
                // these values.
                entity.STATUS = SCSystemEditStatus.NewArchives;
                entity.USER_ID = loginUserId;
                entity.DEPARTMENT_ID = AppContext.CurrentSession.DepartmentID;
                entity.VERSION = entity.VERSION == null ? pars : entity.VERSION;
                entity.FILE_STATUS = SCSystemFileStatus.Changed;
                // A code is generated only when the client sent none, and the length check makes
                // sure the code has a five-character serial part.
                if (string.IsNullOrEmpty(entity.CODE))
                {
                    //获取编号
                    var newCode = GetFileCode(query).Data;
                    if (string.IsNullOrEmpty(newCode))
                        throw new Exception("制度编号不能为空，请关闭当前页面重新新增");
                    if (newCode.Length <= 5)
                        throw new Exception("制度编号错误，请关闭当前页面重新新增");
                    entity.CODE = newCode;
                }
                if (files != null && files.Any())
                {
                    // Link rows are rebound to this record's ID and ORG_ID, whatever values the
                    // client sent for them.
                    files.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.STANDARD_CREATE_ID = entity.ID;
                    });
                }
                if (!string.IsNullOrEmpty(entity.FILE_CONTENT))
                {
                    entity.FILE_CONTENT = entity.FILE_CONTENT.Replace(" ", "&nbsp;").Replace("\n", "<br />&nbsp;&nbsp;&nbsp;&nbsp;");
                }
                //获取管理体系编号
                var loginUserEntity = GetEntity<T_FM_USER>(t => t.ENABLE_STATUS == 0 && t.ID == loginUserId, new[] { "Nav_Department" });
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    //判断正式建档
                    if (loginUserEntity != null && loginUserEntity.Nav_Department != null)
                    {
                        var codeType = 1;
                        // With IMPORT_TYPE Enable the record goes to approval as Auditing. The
                        // update and the file save run inside beginApproveAction, so the method
                        // returns here with no commit of its own and without finishing the task.
                        if (entity.IMPORT_TYPE == DisableStatusEnum.Enable)
                        {
                            entity.STATUS = SCSystemEditStatus.Auditing;
                            entity.Nav_Files = null;
                            // CodeType 1 and Count 1 ask for one serial, and only the first
                            // comma-separated value is used.
                            var ruleQuery = new SystemCodeFilter
                            {
                                OrgId = entity.ORG_ID,
                                CodeType = codeType,
                                Count = 1
                            };
                            var approverIds = CodeRuleService.NewGenSerial(ruleQuery);
                            var idList = approverIds.Split(',');
                            // The enum name of the department level, such as "Company" for
                            // SCDepartmentType.Company, is passed as the third argument of
                            // InsertApprove.
                            var postTypeName = Enum.GetName(typeof(SCDepartmentType), entity.DEPARTMENT_TYPE);
                            //插入审批
                            MFlowPermitService.InsertApprove(
                                idList[0],
                                "SC046",
                                postTypeName,
                                entity.ID,
                                "SC046_SHOWPRINT",
                                entity.TaskID,
                                isPerformApprove: true,
                                beginApproveAction: () =>
                                {
                                    if (entity != null)
                                        UpdateEntityNoCommit(entity);
                                    if (files != null && files.Any())
                                        BantchSaveEntityNoCommit(files);
                                },
                                frontFormCode: "SC046_SHOWPRINT",
                                title: entity.NAME + "创建");
                            return true;
                        }
                        else
                        {
                            //不需要审批的正式入库
                            entity.STATUS = SCSystemEditStatus.Normal;
                            entity.FILE_STATUS = SCSystemFileStatus.Normal;
                        }
                    }
                    // On the non-approval path of SaveAndNotify, a linked task is loaded as
                    // finished and saved in the same commit. This happens even when the user gate
                    // above did not pass.
                    if (entity.TaskID != Guid.Empty)
                    {
                        task = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");
                        task.SOURCE_FORMCODE = "SC046_SHOWPRINT";
                    }
                }
                // The navigation is cleared so the entity update does not carry the file
                // collection, because the files are saved by their own batch call.
                entity.Nav_Files = null;
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit(entity);
                    if (files != null && files.Any())
                        BantchSaveEntityNoCommit(files);
                    if (task != null)
                        UpdateEntityNoCommit(task);
                });
                return true;
            });
        }

        #endregion

        #region 查看/编辑建档

        /// <summary>
        /// 获取编辑详情
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("GetEdit")]
        public JsonActionResult<T_SC_STANDARD_CREATE> GetEdit([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Only a rule whose Field is "ID" is read. If no such rule exists, .Value is read
                // from null and throws before the empty check runs.
                var guid = filter.FilterGroup.Rules.FirstOrDefault(t => t.Field.Equals("ID")).Value.ToString();
                if (string.IsNullOrEmpty(guid))
                    ThrowError("030017");
                // Loads the user with its department, the file links down to the stored file, and
                // the post, for the edit form.
                var entity = GetEntity<T_SC_STANDARD_CREATE>(guid, new[] { "Nav_User", "Nav_User.Nav_Department", "Nav_Files", "Nav_Files.Nav_ImgFile", "Nav_Files.Nav_ImgFile.Nav_File", "Nav_Post" });
                if (entity != null && !string.IsNullOrEmpty(entity.FILE_CONTENT))
                {
                    // Reverses the storage encoding in order: first the break followed by four
                    // non-breaking spaces, then any remaining &nbsp; and bare breaks. Text saved
                    // by FullUpdate comes back with its original spaces and newlines.
                    entity.FILE_CONTENT = entity.FILE_CONTENT.Replace("<br />&nbsp;&nbsp;&nbsp;&nbsp;", "\n").Replace("&nbsp;", " ").Replace("<br />", "\n");
                }
                return entity;
            });
        }

        #endregion

        #region 修订/废除建档
        /// <summary>
        /// 修订/废除
        /// </summary>
        /// <param name="entity">编制实体</param>
        /// <returns></returns>
        [HttpPost("FullRevisionUpdate")]
        public JsonActionResult<bool> FullRevisionUpdate([FromBody] T_SC_STANDARD_CREATE entity)
        {
            return SafeExecute(() =>
            {
                var par = 1;
                // Scrapping and revising both require a record that is currently Normal. Other
                // PUBLISH values pass with no status check.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndScrap"))
                {
                    //判断是不是
                    if (entity.STATUS != SCSystemEditStatus.Normal)
                        ThrowError("040009");
                }
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    //判断是不是
                    if (entity.STATUS != SCSystemEditStatus.Normal)
                        ThrowError("040008");
                }
                var files = entity.Nav_Files;
                T_SC_STANDARD_CREATE oldEntity = null;
                // A new ID is assigned, so the revised or scrapped version is written as a record
                // of its own with the same CODE, which is how FullOrderPaged finds it. The version
                // rises by one, for example 1.0 to 2.0, and a null version stays null.
                entity.ID = Guid.NewGuid();
                entity.STATUS = SCSystemEditStatus.NewArchives;
                entity.USER_ID = AppContext.CurrentSession.UserID;
                entity.VERSION = entity.VERSION + par;
                entity.IMPORT_TYPE = DisableStatusEnum.Enable;
                if (files != null && files.Any())
                {
                    files.ForEach(t =>
                    {
                        t.ORG_ID = entity.ORG_ID;
                        t.STANDARD_CREATE_ID = entity.ID;
                    });
                }
                // Scrapping sets FILE_STATUS to Abandon and revising sets it to Changing. Both go
                // to approval under SC052 and are saved only in beginApproveAction.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndScrap"))
                {
                    //废除
                    entity.FILE_STATUS = SCSystemFileStatus.Abandon;
                    entity.STATUS = SCSystemEditStatus.Auditing;
                    entity.Nav_Files = null;
                    var ruleQuery = new SystemCodeFilter
                    {
                        OrgId = entity.ORG_ID,
                        CodeType = 1,
                        Count = 1
                    };
                    var approverIds = CodeRuleService.NewGenSerial(ruleQuery);
                    var idList = approverIds.Split(',');
                    var postTypeName = Enum.GetName(typeof(SCDepartmentType), entity.DEPARTMENT_TYPE);
                    //插入审批
                    MFlowPermitService.InsertApprove(
                        idList[0],
                        "SC052",
                        postTypeName,
                        entity.ID,
                        "SC052_SHOWPRINT",
                        entity.TaskID,
                        isPerformApprove: true,
                        beginApproveAction: () =>
                        {
                            if (entity != null)
                                UpdateEntityNoCommit(entity);
                            if (files != null && files.Any())
                                BantchSaveEntityNoCommit(files);
                        },
                        frontFormCode: "SC052_SHOWPRINT",
                        title: entity.NAME + "废除");
                    return true;
                }
                else if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    //修订
                    entity.FILE_STATUS = SCSystemFileStatus.Changing;
                    entity.STATUS = SCSystemEditStatus.Auditing;
                    entity.Nav_Files = null;
                    // Only the revise path encodes FILE_CONTENT; the scrap path keeps the content
                    // as it was sent.
                    if (!string.IsNullOrEmpty(entity.FILE_CONTENT))
                    {
                        entity.FILE_CONTENT = entity.FILE_CONTENT.Replace(" ", "&nbsp;").Replace("\n", "<br />&nbsp;&nbsp;&nbsp;&nbsp;");
                    }
                    var ruleQuery = new SystemCodeFilter
                    {
                        OrgId = entity.ORG_ID,
                        CodeType = 1,
                        Count = 1
                    };
                    var approverIds = CodeRuleService.NewGenSerial(ruleQuery);
                    var idList = approverIds.Split(',');
                    var postTypeName = Enum.GetName(typeof(SCDepartmentType), entity.DEPARTMENT_TYPE);
                    //插入审批
                    MFlowPermitService.InsertApprove(
                        idList[0],
                        "SC052",
                        postTypeName,
                        entity.ID,
                        "SC052_SHOWPRINT",
                        entity.TaskID,
                        isPerformApprove: true,
                        beginApproveAction: () =>
                        {
                            if (entity != null)
                                UpdateEntityNoCommit(entity);
                            if (files != null && files.Any())
                                BantchSaveEntityNoCommit(files);
                        },
                        frontFormCode: "SC052_SHOWPRINT",
                        title: entity.NAME + "修订");
                    return true;
                }
                else
                {
                    // Any other PUBLISH value saves the new version directly as NewArchives, with
                    // no approval.
                    entity.Nav_Files = null;
                    UnifiedCommit(() =>
                    {
                        if (entity != null)
                            UpdateEntityNoCommit(entity);
                        if (oldEntity != null)
                            UpdateEntityNoCommit(oldEntity);
                        if (files != null && files.Any())
                            BantchSaveEntityNoCommit(files);
                    });
                    return true;
                }
            });
        }
        #endregion

        #region 回调修订/废除
        /// <summary>
        /// 审批回调
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("BackUpdate")]
        public JsonActionResult<bool> BackUpdate(string id)
        {
            return SafeExecute(() =>
            {
                // Hands this endpoint's route and the given id to the callback service and returns
                // the service's result unchanged.
                return ApproveCallBackService.CallBack("SC/SCStandardCreate/BackUpdate", id) ;
            });
        }
        #endregion

        #region 获取当前体系编号
        /// <summary>
        /// 获取当前体系编号
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost("GetFileCode")]
        public JsonActionResult<string> GetFileCode([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                var newCode = "";
                // Finds the newest not-deleted record of the requested TYPE in the org by
                // CREATE_TIME. int.Parse throws if Keyword is not a number.
                var lastFile = GetEntities<T_SC_STANDARD_CREATE>(t => t.IS_DELETED == false && (int)t.TYPE == int.Parse(filter.Keyword), new BaseFilter(filter.OrgId)).OrderByDescending(t => t.CREATE_TIME).FirstOrDefault();
                var y = DateTime.Now.Year;
                var m = DateTime.Now.Month.ToString().PadLeft(2, '0');
                var d = DateTime.Now.Day.ToString().PadLeft(2, '0');
                // The prefix depends on Keyword: "1" gives ZRZ, "2" GWGC, "3" YJYA, and any other
                // value ZD. It is followed by today's year and the zero-padded month and day.
                var type = "ZD";
                if (filter.Keyword == "1")
                    type = "ZRZ";
                if (filter.Keyword == "2")
                    type = "GWGC";
                if (filter.Keyword == "3")
                    type = "YJYA";
                // With no earlier record, or with one whose code is too short to hold a serial,
                // numbering restarts at 00001.
                if (lastFile == null)
                {
                    newCode = type + y + m + d + "00001";
                }
                else
                {
                    if (lastFile.CODE.Length <= 5)
                    {
                        newCode = type + y + m + d + "00001";
                    }
                    else
                    {
                        // The serial continues from the last five characters of the latest code,
                        // whatever date that code carries, so a latest code ending in 00041 gives
                        // 00042 under today's date. 99999 becomes 100000, and the code grows by
                        // one character.
                        var codeRight = lastFile.CODE.Substring(lastFile.CODE.Length - 5);
                        var codeStart = (Int32.Parse(codeRight) + 1).ToString().PadLeft(5, '0');
                        newCode = type + y + m + d + codeStart;
                    }
                }
                // The code is only computed, not reserved, and callers add their own offsets to
                // it.
                return newCode;
            });
        }

        #endregion

        #region 修订/废除分页
        /// <summary>
        /// 修订废除分页
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost("FullOrderPaged")]
        public PagedActionResult<T_SC_STANDARD_CREATE> FullOrderPaged([FromBody] KeywordPageFilter pageFilter)
        {
            PagedActionResult<T_SC_STANDARD_CREATE> returnValue = new PagedActionResult<T_SC_STANDARD_CREATE>();
            // Only the ID rule of the incoming filter is used. The filter is then replaced, so the
            // client's paging, sorting and other rules are not carried over.
            var guid = pageFilter.FilterGroup.Rules.FirstOrDefault(t => t.Field.Equals("ID")).Value.ToString();
            if (string.IsNullOrEmpty(guid))
                ThrowError("030017");
            var model = GetEntity<T_SC_STANDARD_CREATE>(guid);
            // Records that share CODE, ORG_ID and TYPE with the chosen record form its version
            // history, listed newest first.
            var pr = new FilterRule();
            pr.Field = "CODE";
            pr.Value = model.CODE;
            var pro = new FilterRule();
            pro.Field = "ORG_ID";
            pro.Value = model.ORG_ID;
            var pros = new FilterRule();
            pros.Field = "TYPE";
            pros.Value = model.TYPE;
            pageFilter = new KeywordPageFilter();
            pageFilter.FilterGroup.Rules.Add(pr);
            pageFilter.FilterGroup.Rules.Add(pro);
            pageFilter.FilterGroup.Rules.Add(pros);
            pageFilter.Sort = nameof(T_SC_STANDARD_CREATE.CREATE_TIME);
            pageFilter.Order = DbOrder.DESC;
            pageFilter.Include.Add("Nav_User");
            pageFilter.Include.Add("Nav_Department");
            pageFilter.SelectField.Clear();


            returnValue = GetOrderPageEntities<T_SC_STANDARD_CREATE>(null, pageFilter);
            if (returnValue.Data != null && returnValue.Data.Any())
            {
                returnValue.Data.ForEach(t =>
                {
                    // "/" fills an empty REASON or PROFILE for display. VERSION_NAME shows one
                    // decimal place, so 2 becomes "2.0" and null becomes "0.0".
                    if (string.IsNullOrEmpty(t.REASON))
                        t.REASON = ("/");
                    if (string.IsNullOrEmpty(t.PROFILE))
                        t.PROFILE = ("/");
                    t.VERSION_NAME = t.VERSION == null ? 0.ToString("#0.0") : t.VERSION.Value.ToString("#0.0");
                });
            }
            return returnValue;
        }
        #endregion
        #region 最新版本分页
        /// <summary>
        /// Returns the newest version of each CODE among the records that match the caller's
        /// filter.
        /// </summary>
        [HttpPost("OrderPagedNew")]
        public PagedActionResult<T_SC_STANDARD_CREATE> OrderPagedNew([FromBody] KeywordPageFilter pageFilter)
        {
            pageFilter.Include.Add("Nav_Department");
            pageFilter.Include.Add("Nav_Files.Nav_ImgFile.Nav_File");
            pageFilter.SelectField.Clear();
            // versions holds every record that matches the filter, without paging. The paged query
            // then keeps only records that have no newer record with the same CODE in that set.
            var versions = CommonService.Query<T_SC_STANDARD_CREATE>(null, pageFilter, false);
            var file = GetOrderPageEntities<T_SC_STANDARD_CREATE>(t => !versions.Any(o => o.CODE == t.CODE && o.CREATE_TIME > t.CREATE_TIME), pageFilter);
            if (file.Data != null && file.Data.Any())
            {
                // Records tied on the newest CREATE_TIME all pass that filter, so grouping by CODE
                // keeps only one of them per code in the page.
                file.Data = file.Data.GroupBy(t => t.CODE).Select(y => y.OrderByDescending(x => x.CREATE_TIME).FirstOrDefault()).ToList();
                file.Data.ForEach(t =>
                {
                    if (!string.IsNullOrEmpty(t.FILE_CONTENT))
                    {
                        // Decodes the stored content in the same order as GetEdit.
                        t.FILE_CONTENT = t.FILE_CONTENT.Replace("<br />&nbsp;&nbsp;&nbsp;&nbsp;", "\n").Replace("&nbsp;", " ").Replace("<br />", "\n");
                    }
                });
            }
            return file;
        }
        #endregion

        #region 导入

        /// <summary>
        /// 获取制度，二级目录导入
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetImportData")]
        public JsonActionResult<ImportDataModel> GetImportData()
        {
            return SafeExecute(() =>
            {
                var orgId = AppContext.CurrentSession.OrgId;
                var request = HttpContext.Request;
                var formIdFilter = (string)request.Form["OrgId"];

                ImportDataModel returnValue = new ImportDataModel();

                // Uploads are staged in a tempImportFiles folder under the app's base directory,
                // which is created on first use.
                string virtualPath = Path.Combine(System.AppContext.BaseDirectory, "tempImportFiles");

                if (!Directory.Exists(virtualPath))
                {
                    Directory.CreateDirectory(virtualPath);
                }

                foreach (var item in request.Form.Files)
                {
                    var file = item;
                    // Backslashes are turned into slashes before GetFileName, so client paths of
                    // either style reduce to the bare file name. A timestamp to the second is
                    // added in front, and CreateNew throws if that exact path already exists.
                    var fileName = Path.GetFileName((file.FileName ?? string.Empty).Replace('\\', '/'));
                    string physicalPath = Path.Combine(virtualPath, DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss") + "_" + fileName);
                    // The whole upload is buffered in memory and written to disk, because
                    // ReadExcelByOledb reads from a file path.
                    byte[] tmpByte = new byte[file.Length];
                    Stream stream = file.OpenReadStream();
                    stream.Read(tmpByte, 0, (int)file.Length);

                    using (System.IO.FileStream fs = new FileStream(physicalPath, FileMode.CreateNew))
                    {
                        fs.Write(tmpByte, 0, tmpByte.Length);
                        fs.Flush();
                        fs.Close();
                    }

                    var colTypes = new Dictionary<int, int>();
                    colTypes.Add(0, 1);

                    DataSet source_ds = FileUtils.ReadExcelByOledb(physicalPath, colTypes);

                    var Msg = string.Empty;

                    // InsertModel throws at the first bad row, so a failed file saves nothing from
                    // its sheet, and its temporary copy is not deleted.
                    var isSuccess = InsertModel(source_ds.Tables[0], orgId, ref Msg, 1);

                    //导入后删除文件
                    try
                    {
                        System.IO.File.Delete(physicalPath);
                    }
                    catch { }
                    // With several files, each one overwrites Data and MessageList, so only the
                    // last file's message is returned.
                    returnValue.Data = Msg;
                    returnValue.MessageList = new List<string>()
                    {
                        Msg
                    };
                }
                return returnValue;
            });
        }

        /// <summary>
        /// 公共导入Model
        /// </summary>
        /// <param name="dtSource"></param>
        /// <param name="orgId"></param>
        /// <param name="Msg"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public bool InsertModel(DataTable dtSource, Guid? orgId, ref string Msg, int rowIndex = 1)
        {
            // pars is the version given to every imported record.
            var pars = 1;
            Guid? loginUserId = AppContext.CurrentSession.UserID;
            // Fails when the table has fewer than rowIndex rows, so with the default of 1 an empty
            // sheet is rejected.
            if (dtSource == null || dtSource.Rows.Count < rowIndex)
            {
                Msg = "未获取到导入数据";
                throw new Exception(Msg);
            }
            var rowCount = dtSource.Rows.Count;
            //错误信息返回
            if (!string.IsNullOrEmpty(Msg))
            {
                // Any text already in Msg when the method is called is treated as an earlier error
                // and thrown.
                throw new Exception(Msg);
            }
            //获取制度名称
            var query = new BaseFilter(orgId)
            {
                SelectField = new List<string>() { nameof(T_SC_STANDARD_CREATE.NAME) }
            };
            // Existing not-deleted records, with only NAME selected, back the duplicate-name
            // check. Posts and departments are loaded once each for name lookups.
            var entitys = GetEntities<T_SC_STANDARD_CREATE>(t => t.IS_DELETED == false, query);
            var laws = new List<T_SC_STANDARD_CREATE>();
            var posts = GetEntities<T_SC_POST>(t => t.IS_DELETED == false, new BaseFilter(orgId));
            var departments = GetEntities<T_FM_DEPARTMENT>(t => t.IS_DELETED == false, new BaseFilter(orgId));
            //工序新增时间统一
            var dateNow = DateTime.Now;
            //获取编号
            var query2 = new KeywordFilter
            {
                OrgId = orgId,
                Keyword = ("0")
            };
            // Column 0 of the first row must be one of the four type names. That value alone picks
            // the code series, through Keyword 0 to 3 in GetFileCode.
            if (dtSource.Rows[0][0].ToString().Trim() != "制度" && dtSource.Rows[0][0].ToString().Trim() != "安全生产责任制" && dtSource.Rows[0][0].ToString().Trim() != "岗位安全操作规程和指导书" && dtSource.Rows[0][0].ToString().Trim() != "应急预案")
            {
                throw new Exception("体系类型未按规定填写(制度,安全生产责任制，岗位安全操作规程和指导书，应急预案)");
            }
            switch (dtSource.Rows[0][0].ToString().Trim())
            {
                case "制度":
                    query2.Keyword = ("0");
                    break;
                case "安全生产责任制":
                    query2.Keyword = ("1");
                    break;
                case "岗位安全操作规程和指导书":
                    query2.Keyword = ("2");
                    break;
                case "应急预案":
                    query2.Keyword = ("3");
                    break;
                default:
                    query2.Keyword = ("0");
                    break;
            }
            var newCode = GetFileCode(query2).Data;
            var index = 1;
            // Row i gets newCode's serial plus i, so the first row takes newCode itself: if
            // newCode ends in 00012, the rows get 00012, 00013 and so on.
            for (var i = 0; i < rowCount; i++)
            {
                var law = new T_SC_STANDARD_CREATE();
                law.ID = Guid.NewGuid();
                law.VERSION = pars;
                // Requires a logged-in user, because a null session UserID throws at .Value.
                law.USER_ID = new Guid(loginUserId.Value.ToString());
                law.STATUS = SCSystemEditStatus.NewArchives;
                law.FILE_STATUS = SCSystemFileStatus.Normal;
                law.IMPORT_TYPE = DisableStatusEnum.Disable;
                //获取编号
                var codeRight = newCode.Substring(newCode.Length - 5);
                var codeStart = (Int32.Parse(codeRight) + i).ToString().PadLeft(5, '0');
                var codeNew = newCode.Substring(0, newCode.Length - 5);
                law.CODE = codeNew + codeStart;
                if (dtSource.Rows[i][0].ToString().Trim() == "制度")
                {
                    law.TYPE = SCType.System;
                }
                else if (dtSource.Rows[i][0].ToString().Trim() == "安全生产责任制")
                {
                    law.TYPE = SCType.Responsibility;
                    // Only responsibility rows use columns 7 to 10. Column 7 is a post name that
                    // must match an existing post, followed by the note, the file name and the
                    // content, all of them required. The content is encoded the same way as in
                    // FullUpdate.
                    if (!string.IsNullOrEmpty(dtSource.Rows[i][7].ToString().Trim()))
                    {
                        var post = posts.FirstOrDefault(t => t.NAME == dtSource.Rows[i][7].ToString().Trim());
                        if (post != null)
                        {
                            law.POST_ID = post.ID;
                        }
                        else
                            throw new Exception("责任制岗位:" + dtSource.Rows[i][7].ToString().Trim() + "未找到");
                    }
                    else
                        throw new Exception("责任制导入，必须填写责任制岗位");
                    if (!string.IsNullOrEmpty(dtSource.Rows[i][8].ToString().Trim()))
                    {
                        law.NOTE = dtSource.Rows[i][8].ToString().Trim();
                    }
                    else
                        throw new Exception("责任制导入，必须填写责任制说明");
                    if (!string.IsNullOrEmpty(dtSource.Rows[i][9].ToString().Trim()))
                    {
                        law.FILE_NAME = dtSource.Rows[i][9].ToString().Trim();
                    }
                    else
                        throw new Exception("责任制导入，必须填写文件名称");
                    if (!string.IsNullOrEmpty(dtSource.Rows[i][10].ToString().Trim()))
                    {
                        law.FILE_CONTENT = dtSource.Rows[i][10].ToString().Trim().Replace(" ", "&nbsp;").Replace("\n", "<br />&nbsp;&nbsp;&nbsp;&nbsp;");
                    }
                    else
                        throw new Exception("责任制导入，必须填写文件内容");
                }
                else if (dtSource.Rows[i][0].ToString().Trim() == "岗位安全操作规程和指导书")
                {
                    law.TYPE = SCType.OperatingProcedure;
                }
                else if (dtSource.Rows[i][0].ToString().Trim() == "应急预案")
                {
                    law.TYPE = SCType.EmergencyPlan;
                }
                else
                {
                    throw new Exception("体系类型未按规定填写(制度，安全生产责任制，岗位安全操作规程和指导书，应急预案)");
                }
                //生产单元
                if (dtSource.Rows[i][1].ToString().Trim() != "全公司" && dtSource.Rows[i][1].ToString().Trim() != "选矿厂" && dtSource.Rows[i][1].ToString().Trim() != "尾矿库" && dtSource.Rows[i][1].ToString().Trim() != "露天矿")
                {
                    throw new Exception("生产单元未按规定填写(全公司，露天矿，选矿厂，尾矿库)");
                }
                switch (dtSource.Rows[i][1].ToString().Trim())
                {
                    case "全公司":
                        law.MineType = FMProductionUnit.CompanyWorks;
                        break;
                    case "露天矿":
                        law.MineType = FMProductionUnit.OpenPitMine;
                        break;
                    case "选矿厂":
                        law.MineType = FMProductionUnit.ConcentratorSystem;
                        break;
                    case "尾矿库":
                        law.MineType = FMProductionUnit.TailingsSystem;
                        break;
                    default:
                        law.MineType = FMProductionUnit.CompanyWorks;
                        break;
                }
                // Column 2 is the name. A row is rejected if an existing record of the same
                // production unit already has that name, but rows in the same sheet are not
                // checked against each other.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][2].ToString().Trim()))
                {
                    var dep = entitys.FirstOrDefault(t => t.NAME == dtSource.Rows[i][2].ToString().Trim() && t.MineType == law.MineType);
                    if (dep == null)
                        law.NAME = dtSource.Rows[i][2].ToString().Trim();
                    else
                        throw new Exception("当前生产单元制度名称" + dtSource.Rows[i][2].ToString().Trim() + "已存在，不能重复导入");

                }
                else
                    throw new Exception("制度名称必须填写");
                // Column 3 must equal a department name exactly, and it supplies both
                // DEPARTMENT_ID and the UNIT text.
                if (departments.FirstOrDefault(t => t.NAME == dtSource.Rows[i][3].ToString().Trim()) != null)
                {
                    law.DEPARTMENT_ID = departments.FirstOrDefault(t => t.NAME == dtSource.Rows[i][3].ToString().Trim()).ID;
                    law.UNIT = dtSource.Rows[i][3].ToString().Trim();
                }
                else
                    throw new Exception("编制单位:" + dtSource.Rows[i][3].ToString().Trim() + "未找到");
                // Column 4 gives the department level and must be one of the four listed values.
                if (dtSource.Rows[i][4].ToString().Trim() != "部门级" && dtSource.Rows[i][4].ToString().Trim() != "车间级" && dtSource.Rows[i][4].ToString().Trim() != "班组级" && dtSource.Rows[i][4].ToString().Trim() != "公司级")
                {
                    throw new Exception("部门类型未按规定填写(公司级,部门级，车间级，班组级)");
                }
                switch (dtSource.Rows[i][4].ToString().Trim())
                {
                    case "公司级":
                        law.DEPARTMENT_TYPE = SCDepartmentType.Company;
                        break;
                    case "部门级":
                        law.DEPARTMENT_TYPE = SCDepartmentType.Department;
                        break;
                    case "车间级":
                        law.DEPARTMENT_TYPE = SCDepartmentType.Workshop;
                        break;
                    case "班组级":
                        law.DEPARTMENT_TYPE = SCDepartmentType.Team;
                        break;
                    default:
                        law.DEPARTMENT_TYPE = SCDepartmentType.Company;
                        break;
                }
                // Columns 5 and 6 are optional dates. DateTime.Parse throws on text it cannot
                // read, which aborts the whole sheet.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][5].ToString().Trim()))
                {
                    law.COMPILE_TIME = DateTime.Parse(dtSource.Rows[i][5].ToString().Trim());
                }
                if (!string.IsNullOrEmpty(dtSource.Rows[i][6].ToString().Trim()))
                {
                    law.PUBLISH_TIME = DateTime.Parse(dtSource.Rows[i][6].ToString().Trim());
                }
                law.ORG_ID = orgId;
                laws.Add(law);
            }
            // All rows are added in one commit only after every row has passed, so any error
            // thrown earlier leaves the database unchanged for this sheet.
            UnifiedCommit(() =>
            {
                if (laws != null && laws.Any())
                    BantchAddEntityNoCommit(laws);
            });
            // Msg carries the success text back to GetImportData through the ref parameter.
            Msg = "导入成功！";
            return true;
        }
        #endregion
    }
}
