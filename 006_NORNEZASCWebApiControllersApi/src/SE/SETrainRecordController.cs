/*
 * Handles the lifecycle of a training record over HTTP. A record is saved or published to its
 * participants, participants sign in, an online exam is generated and scored, and a reviewer
 * closes the record. The controller also imports training report rows from uploaded Excel files
 * and totals a user's training hours. Each writing action first builds its entities and
 * notification tasks in memory, then queues every database write inside a single UnifiedCommit
 * call, so validation exceptions thrown earlier queue nothing. Record status moves from SAVED to
 * WAITING_SIGN in FullUpdate, to RECORDING in SignIn once nobody is left unsigned, and to END in
 * Submit. NotificationTaskService builds the to-do models: finish models that close the caller's
 * task, and new tasks for the next step.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using AppContext = NORNEZA.Infrastructure.Api.AppContext;

namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{

    /// <summary>
    /// The base class is typed on T_SE_TRAIN_RECORD and supplies the unqualified
    /// GetEntity/GetEntities, SafeExecute, paging and NoCommit/UnifiedCommit helpers called
    /// throughout.
    /// </summary>
    [Route("api/SE/SETrainRecord")]
    public class SETrainRecordController : AuthorizeApiController<T_SE_TRAIN_RECORD>
    {
        /// <summary>
        /// Builds notification task models only; every model it returns here is persisted by this
        /// controller inside its own UnifiedCommit blocks.
        /// </summary>
        private IFMNotificationTaskService NotificationTaskService { get; set; }

        /// <summary>
        /// Receives the notification service through constructor injection; it is the only
        /// dependency held outside the base class.
        /// </summary>
        public SETrainRecordController(IFMNotificationTaskService notificationTaskService)
        {
            this.NotificationTaskService = notificationTaskService;
        }

        /// <summary>
        /// 整条保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SE_TRAIN_RECORD entity)
        {
            return SafeExecute(() =>
            {
                // A record must reference both its training notify and the caller's to-do task
                // before anything else is read or written.
                if (entity.NOTIFY_ID == Guid.Empty || entity.TaskID == Guid.Empty)
                {
                    throw new Exception("未关联到培训通知");
                }

                // This is a deferred query that keeps a reference to the original participant
                // list. Setting entity.Nav_Users to null later does not empty it. Fields set on
                // its items in the publish loop are carried into the save below.
                var joinUsers = entity.Nav_Users.Where(t => t.USER_ID != Guid.Empty);
                // Captured before the navigation property is cleared further down, so the files
                // can still be saved separately.
                var files = entity.Nav_Files;

                // Both stay null unless the record is being published; the commit block checks for
                // null before using either.
                List <T_FM_NOTIFICATION_TASK> sendNotice = null;
                T_FM_NOTIFICATION_TASK finishNotice = null;
                // Only the "SaveAndNotify" value publishes. Any other value is a plain save that
                // keeps whatever STATUS the client sent.
                if (entity.PUBLISH != null && entity.PUBLISH.Equals("SaveAndNotify"))
                {
                    // Reloads the stored record with its notify's check type, content points and
                    // participants. The publish checks therefore read stored data rather than the
                    // client's copy.
                    var data = GetEntity<T_SE_TRAIN_RECORD>(t => t.ID == entity.ID,
                        new BaseFilter(entity.ORG_ID),
                        new string[] { "Nav_Notify.Nav_TrainCheckType", "Nav_Notify.Nav_TrainContentList", "Nav_Users" });
                    // A stored record may be published only while it is still SAVED, which blocks
                    // a second publish.
                    if (data != null && data.STATUS != SETrainRecordStatus.SAVED)
                    {
                        throw new Exception("当前状态不可提交");
                    }

                    // Publishing moves the record into the waiting-for-sign-in state.
                    entity.STATUS = SETrainRecordStatus.WAITING_SIGN;

                    // The finish model that closes the publisher's to-do is only built here. It is
                    // written in the commit block together with the record.
                    if (entity.TaskID != Guid.Empty)
                    {
                        // 通知关闭
                        finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "SE017_SHOWPRINT");
                    }

                    //校验笔试题目是否满足
                    if (data.Nav_Notify != null && data.Nav_Notify.Nav_TrainCheckType != null && data.Nav_Notify.Nav_TrainCheckType.NAME == "笔试")
                    {

                        // Reads the single configuration row. Each per-type question count
                        // defaults to 1 when there is no config or the configured count is zero or
                        // less. For example, M_TEST_COUNT 0, S_TEST_COUNT 5 and C_TEST_COUNT 3
                        // give m=1, s=5, c=3.
                        var config = GetEntity<T_SE_SECONFIG>(t => true);
                        int s = 1;
                        int m = 1;
                        int c = 1;
                        if (config != null)
                        {
                            if (config.M_TEST_COUNT > 0)
                            {
                                m = config.M_TEST_COUNT;
                            }
                            if (config.S_TEST_COUNT > 0)
                            {
                                s = config.S_TEST_COUNT;
                            }
                            if (config.C_TEST_COUNT > 0)
                            {
                                c = config.C_TEST_COUNT;
                            }
                        }

                        // These knowledge point IDs from the notify's content list drive both the
                        // question query and the per-point coverage check.
                        List<Guid> pointIDS = data.Nav_Notify.Nav_TrainContentList.Select(t => t.POINT_ID).ToList();
                        var ret = new List<Guid>();

                        var filter = new BaseFilter(entity.ORG_ID);
                        filter.Include = new string[] { "Nav_Points" };
                        // First choice is questions whose TRAINNAME contains the notify's name and
                        // that cover any of the points. Nav_Points is included so the in-memory
                        // checks below can read each question's points.
                        List<T_SE_TEST> tests = GetEntities<T_SE_TEST>(st => st.TRAINNAME.Contains(data.Nav_Notify.NAME) &&
                        st.Nav_Points.Any(pt => pointIDS.Contains(pt.POINT_ID.Value)), filter).ToList();

                        // Only when no name-matched question exists does it fall back to every
                        // question covering any of the points.
                        if (tests.Count() == 0)
                        {
                            tests = GetEntities<T_SE_TEST>(st => st.Nav_Points.Any(pt => pointIDS.Contains(pt.POINT_ID.Value)), filter).ToList();
                        }

                        string isHav = "";
                        // Every point must be covered by at least one question in the chosen set.
                        // If the name-matched set is non-empty, a point covered only by
                        // differently named questions still counts as missing. Uncovered point
                        // names are joined with commas (e.g. "A,B,") and reported in one
                        // exception.
                        foreach (var testPoint in pointIDS)
                        {
                            var linqResult = tests.Where(st => st.Nav_Points.Any(pt => pt.POINT_ID == testPoint));
                            if (linqResult.Count() < 1)
                            {
                                var point = GetEntity<T_SE_TEST_ENUM_POINT>(testPoint);
                                isHav += point.NAME + ",";
                            }
                        }
                        if (isHav != "")
                        {
                            throw new Exception("知识点 " + isHav + " 没有题目!");
                        }

                        // Counts are taken by type over the whole chosen set, not per knowledge
                        // point.
                        int A = (tests.Count(t => t.TYPE == SETestTypeEnum.单选));
                        int B = (tests.Count(t => t.TYPE == SETestTypeEnum.多选));
                        int C = (tests.Count(t => t.TYPE == SETestTypeEnum.判断));

                        isHav = "";
                        // Shortfalls for all three types are gathered into one newline-separated
                        // message before throwing. For example, s=5 with A=3 adds a line saying
                        // two more single-choice questions are needed.
                        if (A < s) isHav += "单选题还需" + (s - A) + "题\n";
                        if (B < m) isHav += "多选题还需" + (m - B) + "题\n";
                        if (C < c) isHav += "是非题还需" + (c - C) + "题\n";

                        if (isHav != "")
                        {
                            throw new Exception(isHav);
                        }
                    }

                    // These four lists are filled in step, so the same index in each belongs to
                    // the same participant's sign-in notice.
                    List<string> titles = new List<string>();
                    List<Guid> launchIds = new List<Guid>();
                    List<Guid> userIds = new List<Guid>();
                    List<string> names = new List<string>();

                    var filterUser = new BaseFilter(entity.ORG_ID);
                    filterUser.Include = new string[] { "Nav_Person.Nav_Post", "Nav_Department" };
                    // Loads every enabled user of the organisation once, with post and department,
                    // so each participant is matched in memory.
                    var appUser = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == (int)EnableStatusEnum.Enable, filterUser);

                    // Only non-deleted participants still in NOTSIGN get a notice. A participant
                    // whose user is not enabled is skipped without error.
                    foreach (var item in joinUsers.Where(t => !t.IS_DELETED && t.STATUS == SETrainRecordUserStatusEnum.NOTSIGN))
                    {
                        var user = appUser.FirstOrDefault(t => t.ID == item.USER_ID);
                        if (user != null)
                        {
                            // Copies the department and post names onto the participant row, which
                            // is saved through joinUsers in the commit.
                            item.DEPARTMENT_NAME = user.Nav_Department.NAME;
                            item.POST_NAME = user.Nav_Person.Nav_Post.NAME;

                            userIds.Add(item.USER_ID);
                            names.Add(user.NAME);
                            titles.Add("培训记录签到-" + data.Nav_Notify.NAME);
                            // The record ID is the source of each sign-in task, which is how
                            // SignIn later finds the record again.
                            launchIds.Add(data.ID);
                        }
                    }

                    // The sign-in tasks are valid for 12 hours from now and use page code
                    // SE017_SHOWPRINT.
                    sendNotice = NotificationTaskService.InsertUserNoticeTaskModels(titles, launchIds, entity.ORG_ID, userIds, names, DateTime.Now,
                        DateTime.Now.AddHours(12), (int)NotificationTaskEnum.OTHER, "SE017_SHOWPRINT");
                }

                // Navigation properties are cleared before the record update; files and
                // participants are saved separately from the variables captured at the start.
                entity.Nav_Notify = null;
                // Clears each participant's user navigation too, so only the participant rows
                // themselves are passed to the batch save.
                joinUsers.ForEach(m => m.Nav_User = null);
                entity.Nav_Users = null;
                entity.Nav_Files = null;

                // Queues the record update, file and participant saves, the finish model and, when
                // publishing, the new sign-in notices in one commit.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit<T_SE_TRAIN_RECORD>(entity);

                    if (files != null) BantchSaveEntityNoCommit(files);
                    if (joinUsers != null) BantchSaveEntityNoCommit(joinUsers);
                    if (finishNotice != null) UpdateEntityNoCommit(finishNotice);
                    if (sendNotice != null && sendNotice.Any()) BantchAddEntityNoCommit(sendNotice);
                });

                return true;

            }).Result;
        }

        /// <summary>
        /// 创建培训考试题目清单
        /// </summary>
        /// <param name="allTests"></param>
        /// <param name="ret"></param>
        /// <param name="contentFilter"></param>
        /// <param name="type"></param>
        /// <param name="count"></param>
        private void CreateTestList(List<T_SE_TEST> allTests, List<Guid> ret, List<Guid> contentFilter, int type, int count)
        {
            // Keeps questions of the given type that cover any listed point, shuffles them by
            // sorting on a fresh Guid, and takes up to count. For example, 3 matching
            // single-choice questions with count 5 append 3 IDs. IDs are appended to ret, so the
            // order of calls fixes the order of types on the paper.
            var selects = allTests
                         .Where(st => st.Nav_Points.Any(pt => contentFilter.Contains(pt.POINT_ID.Value)) && (int)st.TYPE == type)
                         .OrderBy(t => Guid.NewGuid()).Take(count);

            if (selects != null)
            {
                ret.AddRange(selects.Select(it => it.ID));
            }
        }

        /// <summary>
        /// 获取可选人员列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetUsers")]
        public JsonActionResult<IEnumerable<T_FM_USER>> GetUsers([FromBody] KeywordFilter filter)
        {
            return SafeExecute<IEnumerable<T_FM_USER>>(() =>
            {
                // Lists the paper rows matching the client's filter, projects each to its user and
                // keeps one user per ID.
                return GetEntities<T_SE_TRAIN_RECORD_PAPER>(null, filter).Select(it => it.Nav_User).Distinct(it => it.ID).ToList();
            }).Result;
        }

        /// <summary>
        /// 分页获取考试人员列表
        /// </summary>
        /// <param name="pageFilter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("OrderPagedUsers")]
        public PagedActionResult<T_FM_USER> OrderPagedUsers([FromBody] KeywordPageFilter pageFilter)
        {
            return SafeGetPagedData<T_FM_USER>(result =>
            {
                // Parameter1 carries the training record ID. Without it the result is left empty.
                if (pageFilter.Parameter1 != null)
                {
                    var filter = new BaseFilter(pageFilter.GetOrgId());
                    filter.Include = new string[] { "Nav_User" };
                    // Loads all participants of the record with their users, then pages in memory.
                    var reports = GetEntities<T_SE_TRAIN_RECORD_USER>(t => t.RECORD_ID == Guid.Parse(pageFilter.Parameter1), filter).Select(e => e.Nav_User).ToList();
                    result.TotalCount = reports.Count;
                    // PageIndex is 1-based: PageIndex 2 with Limit 10 skips 10 users and returns
                    // the next 10. TotalCount is the full participant count.
                    result.Data = reports.Skip((pageFilter.PageIndex - 1) * pageFilter.Limit).Take(pageFilter.Limit).ToList();
                }
            });
        }

        /// <summary>
        /// 导入培训明细数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetImportData")]
        public JsonActionResult<ImportDataModel> GetImportData()
        {
            return SafeExecute(() =>
            {
                // The organisation of imported rows comes from the current session, not from the
                // form.
                Guid? orgId = AppContext.CurrentSession.OrgId;
                var files = HttpContext.Request.Form;
                string orgIdTxt = files["OrgId"];
                ImportDataModel model = new ImportDataModel();

                //服务器存放Excel路径
                string localPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tempImportFiles");
                // Creates the temporary upload folder on first use.
                if (!Directory.Exists(localPath)) Directory.CreateDirectory(localPath);

                foreach (var file in files.Files)
                {
                    var trainTypeFile = file;
                    // Uploads are stored under a timestamp prefix with seconds and a 12-hour hour
                    // field. FileMode.CreateNew below throws if that exact path already exists.
                    string path = Path.Combine(localPath, DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss") + "_" + Path.GetFileName(trainTypeFile.FileName));
                    // The whole upload is read into a buffer sized to the file length, which is
                    // cast to int.
                    byte[] datas = new byte[trainTypeFile.Length];
                    Stream inputStream = trainTypeFile.OpenReadStream();
                    inputStream.Read(datas, 0, (int)trainTypeFile.Length);

                    using (FileStream fs = new FileStream(path, FileMode.CreateNew))
                    {
                        fs.Write(datas, 0, datas.Length);
                        fs.Flush();
                        fs.Close();
                    }

                    //列编号对应Excel的列顺序
                    Dictionary<int, int> colIndexs = new Dictionary<int, int>();
                    colIndexs.Add(0, 1); //类型
                    // The saved copy is read through FileUtils.ReadExcelByOledb with the column
                    // map; only the first table is imported.
                    var excelData = FileUtils.ReadExcelByOledb(path, colIndexs);

                    string resultMsg = string.Empty;
                    // InsertModel reports its outcome through resultMsg. Its exceptions propagate,
                    // and then the file deletion below is not reached.
                    var result = InsertModel(excelData.Tables[0], orgId, ref resultMsg);
                    // Deletion of the temporary copy is attempted after the import, and any error
                    // it raises is ignored.
                    try
                    {
                        //删除导入文件
                        System.IO.File.Delete(path);
                    }
                    catch { }

                    // Each uploaded file overwrites Data and MessageList, so with several files
                    // only the last file's message is returned.
                    model.Data = resultMsg;
                    model.MessageList = new List<string>() { resultMsg };
                }
                return model;
            }).Result;
        }

        /// <summary>
        /// Turns every row of the table, starting at index 0, into a training report by column
        /// position 0 to 11. rowIndex only sets the minimum row count required: with the default 1,
        /// an empty table throws.
        /// </summary>
        public bool InsertModel(DataTable dtSource, Guid? orgId, ref string Msg, int rowIndex = 1)
        {
            Guid? userId = AppContext.CurrentSession.UserID;

            // A missing or too short table sets Msg and throws with the same text.
            if (dtSource == null || dtSource.Rows.Count < rowIndex)
            {
                Msg = "未获取到导入数据";
                throw new Exception(Msg);
            }

            int rowCount = dtSource.Rows.Count;
            // A non-empty incoming Msg aborts the import with that message; GetImportData always
            // passes an empty one.
            if (!string.IsNullOrEmpty(Msg))
            {
                throw new Exception(Msg);
            }

            //培训数据
            List<T_SE_TRAIN_RECORD_REPORT> items = new List<T_SE_TRAIN_RECORD_REPORT>();

            DateTime nowTime = DateTime.Now;
            for (int i = 0; i < rowCount; i++)
            {
                T_SE_TRAIN_RECORD_REPORT item = new T_SE_TRAIN_RECORD_REPORT();
                item.ID = Guid.NewGuid();
                item.ORG_ID = orgId;

                //字段映射
                item.UNIT = dtSource.Rows[i][0].ToString().Trim();  //单位
                item.CODE = dtSource.Rows[i][1].ToString().Trim();  //工号
                item.NAME = dtSource.Rows[i][2].ToString().Trim();  //姓名
                item.LEVEL = dtSource.Rows[i][3].ToString().Trim();  //级别
                item.DEPARTMENT_NAME = dtSource.Rows[i][4].ToString().Trim();  //部门
                item.CLASS_NAME = dtSource.Rows[i][5].ToString().Trim();  //班组
                // DateTime.Parse and int.Parse throw on a malformed cell. Because that happens
                // before the commit, one bad row stops the whole file from being saved.
                item.START_TIME = DateTime.Parse(dtSource.Rows[i][6].ToString().Trim());  //开始时间
                item.END_TIME = DateTime.Parse(dtSource.Rows[i][7].ToString().Trim());  //结束时间
                item.TRAIN_TYPE = dtSource.Rows[i][8].ToString().Trim();  //培训类别
                item.TRAIN_HOUR = int.Parse(dtSource.Rows[i][9].ToString().Trim());  //课时
                item.TRAIN_MODEL = dtSource.Rows[i][10].ToString().Trim();  //培训形式
                item.TRAIN_SCORE = int.Parse(dtSource.Rows[i][11].ToString().Trim());  //考核分数

                items.Add(item);
            }

            // All rows of the file are added in a single commit.
            UnifiedCommit(() =>
            {
                if (items != null && items.Any()) BantchAddEntityNoCommit(items);
            });

            // The success text is returned to the caller through the ref parameter.
            Msg = "导入成功！";
            return true;
        }

        /// <summary>
        /// 用户参与培训总学时
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetTrainHours")]
        public JsonActionResult<UserTrainHours> GetTrainHours([FromBody] KeywordFilter filter)
        {
            // This action is not wrapped in SafeExecute, so exceptions escape it directly.
            var userId = AppContext.CurrentSession.UserID;

            var baseFilter = new BaseFilter();
            baseFilter.Include = new string[] { "Nav_Record.Nav_Notify" };
            baseFilter.SelectField = new string[] { "Nav_Record.Nav_Notify.HOURS" };
            // Counts only the current user's participation rows with STATUS 0 and OK set.
            // SelectField limits the loaded data to the notify's HOURS.
            List<T_SE_TRAIN_RECORD_USER> records = GetEntities<T_SE_TRAIN_RECORD_USER>(t => t.USER_ID == userId && t.STATUS == 0 && t.OK == true, baseFilter).ToList();

            // Sums the notify hours as decimals: rows of 2 and 1.5 hours give 3.5.
            decimal total = 0;
            foreach (var record in records)
            {
                total += record.Nav_Record.Nav_Notify.HOURS;
            }

            return new JsonActionResult<UserTrainHours>
            {
                Data = new UserTrainHours
                {
                    TOTAL_HOURS = total
                },
                IsSuccessful = true,
                TotalCount = 1,
                ErrorMessage = ""
            };
        }

        /// <summary>
        /// Payload shared by GetUserPapers and SavePapers. SavePapers reads TaskID to close the
        /// exam to-do.
        /// </summary>
        public class TrainUserPaperModel
        {
            /// <summary>
            /// 试卷题目ID列表
            /// </summary>
            public List<T_SE_TRAIN_RECORD_PAPER> Nav_Papers { get; set; }
            /// <summary>
            /// Returned alongside the papers so the client has the configured question counts and
            /// scores.
            /// </summary>
            public T_SE_SECONFIG Nav_Config { get; set; }
            /// <summary>
            /// 当前用户考试代办ID
            /// </summary>
            public Guid TaskID { get; set; }
        }

        /// <summary>
        /// Result wrapper for GetTrainHours.
        /// </summary>
        public class UserTrainHours
        {
            /// <summary>
            /// 总学时
            /// </summary>
            public decimal TOTAL_HOURS { get; set; }
        }

        /// <summary>
        /// 获取考试题目列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("GetUserPapers")]
        public JsonActionResult<TrainUserPaperModel> GetUserPapers([FromBody] KeywordFilter filter)
        {
            // Which user's papers are returned depends entirely on the client's filter. The
            // configuration row is returned with them, or null when none exists.
            List<T_SE_TRAIN_RECORD_PAPER> papers = GetEntities<T_SE_TRAIN_RECORD_PAPER>(null, filter).ToList();
            T_SE_SECONFIG config = GetEntity<T_SE_SECONFIG>(t => true);

            return new JsonActionResult<TrainUserPaperModel>()
            {
                Data = new TrainUserPaperModel() { Nav_Papers = papers, Nav_Config = config },
                IsSuccessful = true,
                TotalCount = 1,
                ErrorMessage = ""
            };
        }

        [HttpPost]
        [Route("SavePapers")]
        public JsonActionResult<bool> SavePapers([FromBody] TrainUserPaperModel entity)
        {
            return SafeExecute(() =>
            {
                // An empty submission is rejected before any scoring.
                if (entity.Nav_Papers == null || entity.Nav_Papers.Count == 0)
                {
                    throw new Exception("试卷不能为空");
                }

                int score = 0;
                var config = GetEntity<T_SE_SECONFIG>(t => true);
                // Per-type points come from the configuration, and every type scores 0 when there
                // is no config row.
                var ts = config != null ? config.S_TEST_SCORE : 0;
                var tm = config != null ? config.M_TEST_SCORE : 0;
                var tc = config != null ? config.C_TEST_SCORE : 0;

                // Each submitted paper row must belong to this session user.
                Guid? currentUserId = AppContext.CurrentSession.UserID;
                // Duplicate paper IDs are rejected, so one question cannot be scored twice.
                if (entity.Nav_Papers.Select(t => t.ID).Distinct().Count() != entity.Nav_Papers.Count)
                {
                    throw new Exception("试卷题目重复");
                }

                foreach (var it in entity.Nav_Papers)
                {
                    // Each paper is reloaded from storage. TEST_ID is taken from the stored row,
                    // so a client-sent TEST_ID has no effect on scoring.
                    var paper = GetEntity<T_SE_TRAIN_RECORD_PAPER>(t => t.ID == it.ID);
                    if (paper == null || paper.USER_ID != currentUserId)
                    {
                        throw new Exception("试卷数据无效");
                    }
                    it.TEST_ID = paper.TEST_ID;
                    var test = GetEntity<T_SE_TEST>(t => t.ID == it.TEST_ID);
                    // ANSWER 0 means unanswered (SignIn creates papers with ANSWER 0) and earns
                    // nothing. Otherwise the answer must equal the stored one exactly. For
                    // example, 2 correct true/false answers at 2 points plus 1 correct
                    // single-choice answer at 3 points give 7.
                    if (test != null && it.ANSWER != 0 && it.ANSWER == test.ANSWER)
                    {
                        if (test.TYPE == SETestTypeEnum.判断)
                        {
                            score += tc;
                        }
                        else if (test.TYPE == SETestTypeEnum.单选)
                        {
                            score += ts;
                        }
                        else if (test.TYPE == SETestTypeEnum.多选)
                        {
                            score += tm;
                        }
                    }
                }

                // The exam total, not a per-question mark, is written onto every paper row.
                foreach (var it in entity.Nav_Papers)
                {
                    it.SCORE = score;
                }

                // Closes the exam to-do named by the model's TaskID.
                var finishNotice = NotificationTaskService.GetTaskFinishModel(entity.TaskID, "");

                UnifiedCommit(() =>
                {
                    if(finishNotice != null)UpdateEntityNoCommit<T_FM_NOTIFICATION_TASK>(finishNotice);

                    // Saves the client's paper objects, with their answers and the shared score.
                    BantchSaveEntityNoCommit(entity.Nav_Papers);
                });

                return true;
            }).Result;
        }

        /// <summary>
        /// 培训记录签到
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("SignIn")]
        public JsonActionResult<bool> SignIn([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                Guid? uid = AppContext.CurrentSession.UserID;

                // Loads the record named by Keyword with its notify's check type and content
                // points, and its participants with their users.
                var record = GetEntity<T_SE_TRAIN_RECORD>(filter.Keyword, new string[] { "Nav_Notify.Nav_TrainCheckType", "Nav_Notify.Nav_TrainContentList", "Nav_Users.Nav_User" });
                if (record == null)
                {
                    throw new Exception("未查到当前培训记录，无法签到");
                }

                // Marks the caller's participant row as signed. The row is changed in memory
                // before the unsigned count below is taken.
                var recordUser = record.Nav_Users.FirstOrDefault(t => t.USER_ID == uid);
                if (recordUser != null)
                {
                    recordUser.OK = true;
                }

                // Parameter1 must hold the caller's sign-in to-do ID; Guid.Parse throws on
                // anything else.
                var taskId = Guid.Parse(filter.Parameter1);

                // 关闭待办任务
                var finishNotice = NotificationTaskService.GetTaskFinishModel(taskId, "");

                T_SE_TRAINING_EFFECT_EVALUATION_SURVEY effect = null;
                List<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS> results = null;

                List<T_FM_NOTIFICATION_TASK> sendNotices = new List<T_FM_NOTIFICATION_TASK>();
                List<T_SE_TRAIN_RECORD_PAPER> Nav_Papers = null;

                // 试卷 ---------------------------------
                if (record.Nav_Notify != null && record.Nav_Notify.Nav_TrainCheckType != null && record.Nav_Notify.Nav_TrainCheckType.NAME == "笔试")
                {
                    // Uses the same config defaults as FullUpdate, with 1 per type when unset or
                    // zero.
                    var config = GetEntity<T_SE_SECONFIG>(t => true);
                    int s = 1;
                    int m = 1;
                    int c = 1;
                    if (config != null)
                    {
                        if (config.M_TEST_COUNT > 0)
                        {
                            m = config.M_TEST_COUNT;
                        }
                        if (config.S_TEST_COUNT > 0)
                        {
                            s = config.S_TEST_COUNT;
                        }
                        if (config.C_TEST_COUNT > 0)
                        {
                            c = config.C_TEST_COUNT;
                        }
                    }

                    List<Guid> pointIDS = record.Nav_Notify.Nav_TrainContentList.Select(t => t.POINT_ID).ToList();
                    var ret = new List<Guid>();

                    var filter2 = new BaseFilter(filter.GetOrgId());
                    filter2.Include = new string[] { "Nav_Points" };
                    // Selects questions by name first and falls back to points only, exactly as
                    // FullUpdate does, so the publish check matches the set sampled here.
                    List<T_SE_TEST> tests = GetEntities<T_SE_TEST>(st => st.TRAINNAME.Contains(record.Nav_Notify.NAME) &&
                    st.Nav_Points.Any(pt => pointIDS.Contains(pt.POINT_ID.Value)), filter2).ToList();

                    if (tests.Count() == 0)
                    {
                        tests = GetEntities<T_SE_TEST>(st => st.Nav_Points.Any(pt => pointIDS.Contains(pt.POINT_ID.Value)), filter2).ToList();
                    }


                    string isHav = "";
                    foreach (var testPoint in pointIDS)
                    {
                        var linqResult = tests.Where(st => st.Nav_Points.Any(pt => pt.POINT_ID == testPoint));
                        if (linqResult.Count() < 1)
                        {
                            var point = GetEntity<T_SE_TEST_ENUM_POINT>(testPoint);
                            isHav += point.NAME + ",";
                        }
                    }
                    if (isHav != "")
                    {
                        throw new Exception("知识点 " + isHav + " 没有题目!");
                    }

                    // Samples true/false, then single-choice, then multiple-choice questions, so
                    // the paper lists them in that order.
                    CreateTestList(tests, ret, pointIDS, (int)SETestTypeEnum.判断, c);
                    CreateTestList(tests, ret, pointIDS, (int)SETestTypeEnum.单选, s);
                    CreateTestList(tests, ret, pointIDS, (int)SETestTypeEnum.多选, m);


                    // The list is empty only when none of the three types yielded a question.
                    if (ret.Count == 0)
                    {
                        throw new Exception("当前题库数据不足，未能正常生成问卷");
                    }

                    Nav_Papers = new List<T_SE_TRAIN_RECORD_PAPER>();
                    ret.ForEach(testid =>
                    {
                        // One paper row per sampled question, tied to this record and user and
                        // created with ANSWER 0, meaning unanswered.
                        var j = new T_SE_TRAIN_RECORD_PAPER() { RECORD_ID = record.ID, ID = Guid.NewGuid(), ORG_ID = filter.GetOrgId(), USER_ID = uid, TEST_ID = testid, ANSWER = 0 };
                        Nav_Papers.Add(j);
                    });

                    // The exam to-do points at the record ID, lasts 12 hours and opens page code
                    // SE018_PAPERPAGE.
                    var noticeModel = NotificationTaskService.InsertUserNoticeTaskModel("培训记录在线答题-" + record.Nav_Notify.NAME, record.ID,
                        filter.GetOrgId(), uid.Value, "", DateTime.Now, DateTime.Now.AddHours(12), (int)NotificationTaskEnum.OTHER, "SE018_PAPERPAGE");
                    sendNotices.Add(noticeModel);
                }

                // 调查问卷 ---------------------------------
                if (record.Nav_Notify.NEED_EVALUATION == NORNEZA.MS.Domain.Enums.SETrainNeedSuvey.Yes)
                {
                    // One evaluation survey per signing user when the notify asks for one. Its
                    // END_TIME is one day after the training's end time.
                    effect = new T_SE_TRAINING_EFFECT_EVALUATION_SURVEY()
                    {
                        ID = Guid.NewGuid(),
                        NAME = record.Nav_Notify.NAME,
                        NOTIFY_ID = record.Nav_Notify.ID,
                        END_TIME = record.Nav_Notify.TRAIN_END_TIME.Value.AddDays(1),
                        USER_ID = uid,
                        ORG_ID = filter.GetOrgId()
                    };

                    // Creates one empty result row per survey subject of the organisation, each
                    // linked to the new survey.
                    results = new List<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS>();
                    var subjects = GetEntities<T_SE_TRAINING_SURVEY_SUBJECT>(null, new BaseFilter(filter.GetOrgId())).ToList();
                    subjects.ForEach(it =>
                    {
                        results.Add(new T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS()
                        {
                            ID = Guid.NewGuid(),
                            TRAINING_EFFECT_EVALUATION_SURVEY_ID = effect.ID,
                            ORG_ID = effect.ORG_ID,
                            SUBJECT_ID = it.ID,
                        });
                    });

                    // The survey to-do points at the survey ID and uses code SE022.
                    var noticeModel = NotificationTaskService.InsertUserNoticeTaskModel("培训效果评估调查-" + record.Nav_Notify.NAME, effect.ID,
                        filter.GetOrgId(), effect.USER_ID.Value, "", DateTime.Now, DateTime.Now.AddHours(12), (int)NotificationTaskEnum.OTHER, "SE022");
                    sendNotices.Add(noticeModel);
                }

                // 记录状态 -----------------------------
                int notSignCount = record.Nav_Users.Count(t => t.STATUS == NORNEZA.MS.Domain.Enums.SETrainRecordUserStatusEnum.NOTSIGN && !t.OK);
                if (notSignCount == 0)
                {
                    record.STATUS = NORNEZA.MS.Domain.Enums.SETrainRecordStatus.RECORDING;

                    // The reviewer is the first user holding the first approve role name, else one
                    // holding the second. If neither exists, the status still changes but no
                    // review notice is sent.
                    var app = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "安环部负责人");
                    if (app == null)
                    {
                        app = GetEntity<T_FM_USER>(t => t.Nav_ApproveRole.NAME == "安环部安全员");
                    }
                    // 通知安环部负责人
                    if (app != null)
                    {
                        // The review task's source is the record ID from Keyword, due one day from
                        // now.
                        var noticeModel = NotificationTaskService.InsertUserNoticeTaskModel("培训记录完成待审阅-" + record.Nav_Notify.NAME, Guid.Parse(filter.Keyword),
                            filter.GetOrgId(), app.ID, app.NAME, DateTime.Now, DateTime.Now.AddDays(1), (int)NotificationTaskEnum.OTHER, "SE017_SHOWPRINT");
                        sendNotices.Add(noticeModel);
                    }
                }

                // Only the record's STATUS and the participant's OK column are updated; new
                // entities and notices are added in the same commit.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit<T_SE_TRAIN_RECORD>(record, new string[]{"STATUS"});
                    UpdateEntityNoCommit<T_SE_TRAIN_RECORD_USER>(recordUser, new string[] { "OK" });

                    if(finishNotice != null)UpdateEntityNoCommit<T_FM_NOTIFICATION_TASK>(finishNotice);

                    if(effect != null)AddEntityNoCommit<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY>(effect);
                    if(results != null)BantchSaveEntityNoCommit<T_SE_TRAINING_EFFECT_EVALUATION_SURVEY_RESULTS>(results);

                    if (sendNotices != null && sendNotices.Any()) BantchAddEntityNoCommit(sendNotices);

                    if(Nav_Papers != null && Nav_Papers.Any())BantchAddEntityNoCommit(Nav_Papers);
                });

                return true;
            }).Result;
        }

        /// <summary>
        /// 培训记录审阅
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("Submit")]
        public JsonActionResult<bool> Submit([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                // Loads the record with the notify's trainees and users, content points, files and
                // launching user, plus the participants and their users.
                var data = GetEntity<T_SE_TRAIN_RECORD>(filter.Keyword, new string[] { "Nav_Notify.Nav_TrainUserList.Nav_User", "Nav_Notify.Nav_TrainContentList", "Nav_Notify.Nav_Files", "Nav_Notify.Nav_LaunchUser", "Nav_Users.Nav_User" });
                if (data == null)
                {
                    throw new Exception("未查到相应数据");
                }

                T_FM_NOTIFICATION_TASK finishNotice = null;
                List<T_SE_TRAIN_NOTIFY> transferNotifys = new List<T_SE_TRAIN_NOTIFY>();
                List<T_SE_TRAIN_NOTIFY_CONTENT_REL> transferNotifyContents = new List<T_SE_TRAIN_NOTIFY_CONTENT_REL>();
                List<T_SE_TRAIN_NOTIFY_FILE> transferNotifyFiles = new List<T_SE_TRAIN_NOTIFY_FILE>();
                List<T_FM_NOTIFICATION_TASK> sendNoticeTask = new List<T_FM_NOTIFICATION_TASK>();

                // Only a record in RECORDING is ended and triggers transfer training and absence
                // notices. In any other state the reviewer's to-do is simply closed.
                if (data.STATUS == SETrainRecordStatus.RECORDING)
                {
                    data.STATUS = SETrainRecordStatus.END;
                    // Parameter1 carries the reviewer's to-do ID.
                    finishNotice = NotificationTaskService.GetTaskFinishModel(Guid.Parse(filter.Parameter1), "");

                    var trainUsers = data.Nav_Notify.Nav_TrainUserList;
                    var contents = data.Nav_Notify.Nav_TrainContentList;
                    var notifyFiles = data.Nav_Notify.Nav_Files;

                    // 转训 ---------------------------------
                    var transferUsers = trainUsers.Where(t => !t.IS_DELETED && t.TRANSFER_TRAINING).ToList();
                    foreach (var person in transferUsers)
                    {
                        var notify = new T_SE_TRAIN_NOTIFY()
                        {
                            ID = Guid.NewGuid(),
                            LAUNCH_TIME = DateTime.Now,
                            LAUNCH_DEPARTMENT_ID = person.Nav_User.DEPARTMENT_ID,
                            LAUNCH_USER_ID = person.USER_ID,
                            NAME = person.Nav_Notify.NAME,
                            TRAIN_TYPE = person.Nav_Notify.TRAIN_TYPE,
                            HOURS = person.Nav_Notify.HOURS,
                            TRAIN_TEACHER = person.Nav_User.NAME,
                            TRAIN_MODEL = person.Nav_Notify.TRAIN_MODEL,
                            CHECK_TYPE_ID = person.Nav_Notify.CHECK_TYPE_ID,
                            TRAIN_PLAN = person.Nav_Notify.TRAIN_PLAN,
                            CREATE_NOTIFY_RECORD = true,
                            ORIGINAL_NOTIFY_ID = person.Nav_Notify.ID,
                            ORG_ID = person.ORG_ID
                        };

                        // The new notify sits one level lower: 公司 becomes 部门, 部门 becomes 车间, and
                        // any other level becomes 班组.
                        if (person.Nav_Notify.LEVEL == FMDepartmentType.公司)
                        {
                            notify.LEVEL = FMDepartmentType.部门;
                        }
                        else if (person.Nav_Notify.LEVEL == FMDepartmentType.部门)
                        {
                            notify.LEVEL = FMDepartmentType.车间;
                        }
                        else
                        {
                            notify.LEVEL = FMDepartmentType.班组;
                        }
                        transferNotifys.Add(notify);

                        // Every content point of the original notify is copied to each new notify.
                        foreach (var content in contents)
                        {
                            var notifyContent = new T_SE_TRAIN_NOTIFY_CONTENT_REL()
                            {
                                NOTIFY_ID = notify.ID,
                                POINT_ID = content.POINT_ID,
                                ORG_ID = content.ORG_ID
                            };
                            transferNotifyContents.Add(notifyContent);
                        }

                        // Attached files are copied the same way when the original notify has any.
                        if (notifyFiles != null)
                        {
                            foreach (var file in notifyFiles)
                            {
                                var notifyFile = new T_SE_TRAIN_NOTIFY_FILE()
                                {
                                    NOTIFY_ID = notify.ID,
                                    IMG_FILE_ID = file.IMG_FILE_ID,
                                    ORG_ID = file.ORG_ID
                                };
                                transferNotifyFiles.Add(notifyFile);
                            }
                        }

                        // The transfer trainee gets a to-do for their new notify with code SE014,
                        // due one day from now.
                        sendNoticeTask.Add(NotificationTaskService.InsertUserNoticeTaskModel("培训通知-" + notify.NAME + "-转训", notify.ID,
                            notify.ORG_ID, person.USER_ID, person.Nav_User.NAME, DateTime.Now, DateTime.Now.AddDays(1), 0, "SE014"));
                    }

                    // 请假和缺席人员通知 ---------------------------------
                    List<string> titles = new List<string>();
                    List<Guid> sourceIds = new List<Guid>();
                    List<Guid> userIds = new List<Guid>();
                    List<string> userNames = new List<string>();
                    string missNames = "";

                    // Leave and absent participants each get a notice, and then one more goes to
                    // the notify's launcher naming them all. For example, two missing users
                    // produce three titles.
                    var leaveUsers = data.Nav_Users.Where(t => t.STATUS == SETrainRecordUserStatusEnum.LEAVE);
                    var absentUsers = data.Nav_Users.Where(t => t.STATUS == SETrainRecordUserStatusEnum.ABSENT);
                    if (leaveUsers.Count() > 0 || absentUsers.Count() > 0)
                    {
                        foreach (var user in leaveUsers)
                        {
                            titles.Add("您未参加" + data.Nav_Notify.TRAIN_START_TIME.ToString().Substring(0, 10) + "举办的《" + data.Nav_Notify.NAME + "》培训，请关注下次培训!");
                            sourceIds.Add(Guid.Parse(filter.Keyword));
                            userIds.Add(user.USER_ID);
                            userNames.Add(user.Nav_User.NAME);
                            missNames = missNames + user.Nav_User.NAME + " ";
                        }
                        foreach (var user in absentUsers)
                        {
                            titles.Add("您未参加" + data.Nav_Notify.TRAIN_START_TIME.ToString().Substring(0, 10) + "举办的《" + data.Nav_Notify.NAME + "》培训，请关注下次培训!");
                            sourceIds.Add(Guid.Parse(filter.Keyword));
                            userIds.Add(user.USER_ID);
                            userNames.Add(user.Nav_User.NAME);
                            missNames = missNames + user.Nav_User.NAME + " ";
                        }

                        // The launcher's summary notice is added last, so it follows the
                        // individual notices in the lists.
                        titles.Add("请假和缺席人员:" + missNames + "未参加" + data.Nav_Notify.TRAIN_START_TIME.ToString().Substring(0, 10) + "举办的《" + data.Nav_Notify.NAME + "》培训，请重新安排培训!");
                        sourceIds.Add(Guid.Parse(filter.Keyword));
                        userIds.Add(data.Nav_Notify.LAUNCH_USER_ID.Value);
                        userNames.Add(data.Nav_Notify.Nav_LaunchUser.NAME);

                        // These notices use type 2 and code PF135, and end at midnight starting
                        // tomorrow because of .Date.
                        sendNoticeTask.AddRange(NotificationTaskService.InsertUserNoticeTaskModels(titles, sourceIds, filter.GetOrgId(), userIds, userNames,
                            DateTime.Now, DateTime.Now.AddDays(1).Date, 2, "PF135"));
                    }
                }
                else
                {
                    // The reviewer's to-do is closed without changing the record.
                    finishNotice = NotificationTaskService.GetTaskFinishModel(Guid.Parse(filter.Parameter1), "");
                }

                // The whole record is updated. The transfer and notice batches are only added when
                // they hold items.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit<T_SE_TRAIN_RECORD>(data);
                    if (finishNotice != null) UpdateEntityNoCommit<T_FM_NOTIFICATION_TASK>(finishNotice);
                    if (transferNotifys.Any()) BantchAddEntityNoCommit(transferNotifys);
                    if (transferNotifyContents.Any()) BantchAddEntityNoCommit(transferNotifyContents);
                    if (transferNotifyFiles.Any()) BantchAddEntityNoCommit(transferNotifyFiles);
                    if (sendNoticeTask != null && sendNoticeTask.Any()) BantchAddEntityNoCommit(sendNoticeTask);
                });

                return true;
            }).Result;
        }
    }
}
