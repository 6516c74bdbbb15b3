/*
 * Serves the meeting content library endpoints: one saves a single content item with its answer
 * options after field and duplicate checks, the other imports items from uploaded Excel files. The
 * import endpoint writes each upload to a temporary file, reads it into a DataTable and passes the
 * first table to InsertModel. InsertModel validates every data row in a first pass and only then
 * builds name, content and option entities in a second pass. GetMeetingType turns the Chinese
 * meeting type labels into SCMEETINGTYPE values for both passes, and each write path queues its
 * entities and commits them together inside UnifiedCommit.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using log4net.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace NORNEZA.SC.WebApi.Controllers.Api.SC
{
    /// <summary>
    /// 安委会会议内容库
    /// </summary>
    [Route("api/SC/SCMTContent")]
    public class SCMTContentController : AuthorizeApiController<T_SC_MT_CONTENT>
    {
        #region 增删改查
        /// <summary>
        /// 会议内容库信息保存
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SC_MT_CONTENT entity)
        {
            // Each missing required field throws with a message for the user; the lambda itself
            // only ever returns true.
            return SafeExecute(() =>
            {
                if (entity.MEETINGTYPE == 0)
                {
                    throw new Exception("请选择会议类型！");
                }
                if (entity.CONTENTNAME_ID == null)
                {
                    throw new Exception("请选择会议内容！");
                }
                if (entity.CHECKTYPE == 0)
                {
                    throw new Exception("请选择题型！");
                }
                if (string.IsNullOrEmpty(entity.TITLE))
                {
                    throw new Exception("请填写题目！");
                }
                // Another non-deleted record with a different ID and the same meeting type,
                // content name, check type and exact title blocks the save, so re-saving a record
                // with its own values is allowed.
                var model = GetEntity<T_SC_MT_CONTENT>(e => e.ID != entity.ID && e.MEETINGTYPE == entity.MEETINGTYPE && e.CONTENTNAME_ID == entity.CONTENTNAME_ID && e.CHECKTYPE == entity.CHECKTYPE && e.TITLE == entity.TITLE && e.IS_DELETED == false);
                if (model != null)
                {
                    throw new Exception("会议意见基础库不能重复！");
                }
                // The option lines come from the entity's navigation list and are queued in the
                // same UnifiedCommit as the entity; a null or empty list queues no option rows.
                var contentDetail = entity.Nav_ListContentDeal;
                UnifiedCommit(() =>
                {
                    if (entity != null)
                        UpdateEntityNoCommit<T_SC_MT_CONTENT>(entity);
                    if (contentDetail != null && contentDetail.Any())
                        BantchSaveEntityNoCommit<T_SC_MT_CONTENT_DEAL>(contentDetail);
                });
                return true;
            });
        }

        #region 导入
        /// <summary>
        /// 导入会议内容库
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetImportData")]
        public JsonActionResult<ImportDataModel> GetImportData()
        {
            return SafeExecute(() =>
            {
                HttpRequest request = HttpContext.Request;
                // OrgId is required: when it is missing the endpoint returns null without reading
                // any file, and a value that is not a GUID makes the Guid constructor throw.
                var OrgId = (string)request.Form["OrgId"];
                Guid? orgId = null;
                if (!string.IsNullOrEmpty(OrgId))
                {
                    orgId = new Guid(OrgId);
                }
                else
                {
                    return null;
                }
                var resultData = new ImportDataModel();
                // 获取上传的excel文件

                string fullPath = Path.Combine(AppContext.BaseDirectory, "tempImportFiles");
                if (!Directory.Exists(fullPath))
                {
                    Directory.CreateDirectory(fullPath);
                }
                // Each uploaded file is processed on its own; resultData.Data and MessageList are
                // replaced per file, so with several uploads only the last file's message is
                // returned.
                foreach (var formFile in request.Form.Files)
                {
                    var file = formFile;
                    // The saved name gets a timestamp prefix with one-second resolution;
                    // FileMode.CreateNew below throws if that path already exists, for example two
                    // files with the same name in the same second.
                    string filePath = Path.Combine(fullPath, DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss") + "_" + Path.GetFileName(file.FileName));
                    Byte[] bs = new Byte[file.Length];  //定义二进制数组
                    //把流放在二进制数组里;并关闭流
                    Stream s = file.OpenReadStream();
                    s.Read(bs, 0, (int)file.Length);

                    //将二进制数组保存成文件
                    using (FileStream fs = new FileStream(filePath, FileMode.CreateNew))
                    {
                        fs.Write(bs, 0, bs.Length);
                        fs.Flush();
                        fs.Close();
                    }
                    var excelMapping = new Dictionary<int, int>();
                    excelMapping.Add(0, 2);
                    var ds = FileUtils.ReadExcelByOledb(filePath, excelMapping);
                    string message = string.Empty;
                    // Only the first table of the result is imported, and InsertModel writes its
                    // outcome text into message.
                    var insertVerify = InsertModel(ds.Tables[0], orgId.Value, ref message);
                    try
                    {
                        // Removing the temporary copy is best effort; a failed delete is ignored
                        // and does not change the result.
                        System.IO.File.Delete(filePath);
                    }
                    catch { }
                    resultData.Data = message;
                    resultData.MessageList = new List<string> { message };
                }
                return resultData;
            });
        }

        /// <summary>
        /// 表格导入方法
        /// </summary>
        /// <param name="dtSource">数据源</param>
        /// <param name="OrgID">组织ID</param>
        /// <param name="Msg"></param>
        /// <param name="rowIndex">开始行号</param>
        /// <returns></returns>
        public bool InsertModel(DataTable dtSource, Guid OrgID, ref string Msg, int rowIndex = 1)
        {
            // Rows before rowIndex are treated as headers (the default 1 skips row 0), so at least
            // one data row is required. Msg is appended to below, so callers should pass it in
            // empty.
            if (dtSource == null || dtSource.Rows.Count < rowIndex + 1)
            {
                Msg = "未获取到导入数据";
                throw new Exception(Msg);
            }
            // keyValuePairs maps a row index to the blank columns found in it; MeetingTypeIndex
            // and CheckTypeIndex collect rows with unrecognised labels. All indices are DataTable
            // row indices, which is what the error messages report.
            Dictionary<int, List<int>> keyValuePairs = new Dictionary<int, List<int>>();
            List<int> MeetingTypeIndex = new List<int>();//会议类型行
            List<int> CheckTypeIndex = new List<int>();//题型行
            List<string> listMeetingType = new List<string> { "普通会议", "文件审核会", "文件评审会", "安委会", "基层安全会" };//会议类型数组
            List<string> listCheckType = new List<string> { "单选", "复选" };//题型数组
            Dictionary<string, SCMEETINGTYPE> listContentName = new Dictionary<string, SCMEETINGTYPE>();//会议内容名数组
            List<string> listContentN = new List<string>();
            int RowLength = dtSource.Rows.Count;
            for (int ii = rowIndex; ii < RowLength; ii++)
            {
                List<int> listRow = null;
                // Columns 0 to 4 hold content name, meeting type, check type, title and options,
                // as the second pass reads them.
                for (int jj = 0; jj < 5; jj++)
                {
                    if (string.IsNullOrEmpty(dtSource.Rows[ii][jj].ToString().Trim()))
                    {
                        // A blank name in column 0 is allowed on every row except the first data
                        // row; such rows inherit the previous row's content name in the second
                        // pass. Every other blank column is recorded.
                        if (jj == 0 && ii != rowIndex) { } else
                        {
                            if (listRow == null)
                            {
                                listRow = new List<int>();
                            }
                            listRow.Add(jj);
                        }

                    }
                }
                if (listRow == null) { } else keyValuePairs.Add(ii, listRow);
                // Meeting type must be one of the five labels in listMeetingType; a blank cell is
                // not flagged here because it was already recorded as a blank column.
                if (!listMeetingType.Contains(dtSource.Rows[ii][1]) && !string.IsNullOrEmpty(dtSource.Rows[ii][1].ToString().Trim()))
                {
                    MeetingTypeIndex.Add(ii);
                }
                else
                {
                    // Names are collected only while no error has been recorded. This also means
                    // column 1 of this row is non-blank and valid, so GetMeetingType(...).Value
                    // cannot be null. If an error exists the method throws before the names are
                    // used, so the partial list does no harm.
                    if (keyValuePairs.Count < 1 && MeetingTypeIndex.Count < 1 && CheckTypeIndex.Count < 1)
                    {
                        if (!string.IsNullOrEmpty(dtSource.Rows[ii][0].ToString().Trim()) && !listContentName.ContainsKey(dtSource.Rows[ii][0].ToString().Trim()))
                        {
                            listContentName.Add(dtSource.Rows[ii][0].ToString().Trim(), GetMeetingType(dtSource.Rows[ii][1].ToString().Trim()).Value);
                            listContentN.Add(dtSource.Rows[ii][0].ToString().Trim());
                        }
                    }
                }
                // Check type must be 单选 or 复选; a blank cell was already caught by the blank-column
                // check.
                if (!listCheckType.Contains(dtSource.Rows[ii][2]) && !string.IsNullOrEmpty(dtSource.Rows[ii][2].ToString()))
                {
                    CheckTypeIndex.Add(ii);
                }
            }

            if (keyValuePairs.Count > 0)
            {

                int RowIndex = 0;
                foreach (var dicStr in keyValuePairs)
                {
                    // For example, row 3 missing columns 1 and 4 and row 5 missing column 3 give
                    // "行：3，列：1、4；行：5，列：3", then the trailing "；" is cut and "不能为空！" is appended.
                    Msg += "行：" + dicStr.Key + "，列：";
                    RowIndex = 0;
                    foreach (var lis in dicStr.Value)
                    {
                        Msg += (RowIndex > 0 ? "、" : "") + lis.ToString();
                        RowIndex++;
                    }
                    Msg += "；";
                }
                Msg = Msg.Substring(0, Msg.Length - 1) + "不能为空！";
            }
            string MTypeMsg = "";
            if (MeetingTypeIndex.Count > 0)
            {
                MTypeMsg = "行：";
                for (int jj = 0; jj < MeetingTypeIndex.Count; jj++)
                {
                    MTypeMsg += (jj > 0 ? "、" : "") + MeetingTypeIndex[jj];
                }
                MTypeMsg += "会议类型有误！";
            }
            string CTypeMsg = "";
            if (CheckTypeIndex.Count > 0)
            {
                CTypeMsg = "行：";
                for (int jj = 0; jj < CheckTypeIndex.Count; jj++)
                {
                    CTypeMsg += (jj > 0 ? "、" : "") + CheckTypeIndex[jj];
                }
                CTypeMsg += "题型有误！";
            }
            if (!string.IsNullOrEmpty(MTypeMsg) || !string.IsNullOrEmpty(CTypeMsg))
            {
                Msg += MTypeMsg + CTypeMsg;
            }
            // Blank-column, meeting type and check type errors are joined into one message and
            // thrown together, so nothing is saved unless every row passes.
            if (!string.IsNullOrEmpty(Msg))
            {
                throw new Exception(Msg);
            }
            List<T_SC_MT_CONTENT_NAME> listContentNameAdd = new List<T_SC_MT_CONTENT_NAME>();
            List<T_SC_MT_CONTENT> listContentAdd = new List<T_SC_MT_CONTENT>();
            List<T_SC_MT_CONTENT_DEAL> listContentDealAdd = new List<T_SC_MT_CONTENT_DEAL>();
            // Existing names are fetched by NAME only; the per-row match below also requires the
            // same meeting type, so an existing name under another type leads to a new name
            // record.
            var exlistContentName = GetEntities<T_SC_MT_CONTENT_NAME>(e => listContentN.Contains(e.NAME));//已存在的会议内容库
            List<T_SC_MT_CONTENT_NAME> listContentEx = new List<T_SC_MT_CONTENT_NAME>();
            if (exlistContentName != null && exlistContentName.Any())
            {
                listContentEx = exlistContentName.ToList();
            }
            DateTime createTime = DateTime.Now;
            // CodePre followed by the row index forms the CODE of both the new name and the
            // content created from that row; row 3, for example, gets the timestamp string with
            // "3" appended.
            string CodePre = createTime.ToString("yyyyMMddHHmmss");
            int ContentNo = 1;
            T_SC_MT_CONTENT_NAME ContentNameEntity = null;
            for (int i = rowIndex; i < RowLength; i++)
            {
                // When column 0 is blank, ContentNameEntity keeps the previous row's value,
                // grouping consecutive rows under one name. The first-row rule above ensures it is
                // set before any such row.
                if (!string.IsNullOrEmpty(dtSource.Rows[i][0].ToString().Trim()))
                {
                    ContentNameEntity = listContentEx.FirstOrDefault(e => e.NAME == dtSource.Rows[i][0].ToString().Trim() && e.MEETINGTYPE == GetMeetingType(dtSource.Rows[i][1].ToString().Trim()));
                }
                // A new name is created only when no existing or earlier-created name matches;
                // adding it to listContentEx lets later rows with the same name reuse it.
                // ContentNo restarts at 1 only here, so rows matched to an existing name continue
                // the running number from the previous row.
                if (ContentNameEntity == null)
                {
                    ContentNameEntity = new T_SC_MT_CONTENT_NAME
                    {
                        ID = Guid.NewGuid(),
                        CODE = CodePre + i,
                        NAME = dtSource.Rows[i][0].ToString().Trim(),
                        ENABLE_STATUS = BaseData.Domain.Enums.FMEnableStatusEnum.启用,
                        IS_DELETED = false,
                        ORG_ID = OrgID,
                        CREATE_TIME = createTime,
                        MEETINGTYPE = GetMeetingType(dtSource.Rows[i][1].ToString().Trim()).Value
                    };
                    listContentNameAdd.Add(ContentNameEntity);
                    listContentEx.Add(ContentNameEntity);
                    ContentNo = 1;
                }
                T_SC_MT_CONTENT ContentEntity = new T_SC_MT_CONTENT
                {
                    ID = Guid.NewGuid(),
                    CODE = CodePre + i,
                    CHECKTYPE = dtSource.Rows[i][2].ToString().Trim() == "复选" ? CHECKTYPE.CHECKTYPE : CHECKTYPE.RADION,
                    TITLE = dtSource.Rows[i][3].ToString().Trim(),
                    IS_DELETED = false,
                    ORG_ID = OrgID,
                    CREATE_TIME = createTime,
                    MEETINGTYPE = ContentNameEntity.MEETINGTYPE,
                    CONTENTNAME_ID = ContentNameEntity.ID,
                    CONTENT_NO = ContentNo
                };
                ContentNo++;
                listContentAdd.Add(ContentEntity);
                string strCheckContent = dtSource.Rows[i][4].ToString().Trim();
                // Column 4 is split on space, slash, both comma forms, □, newline and the
                // characters 点 and 选, with empty pieces dropped. "□是 □否" yields two options, 是 and
                // 否, numbered 1 and 2 with zero score.
                string[] arrCheckContent = strCheckContent.Split(new char[] { ' ', '/', ',', '，', '□', '点', '选', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (arrCheckContent != null)
                {
                    for (int j = 0; j < arrCheckContent.Length; j++)
                    {
                        T_SC_MT_CONTENT_DEAL ContentDealEntity = new T_SC_MT_CONTENT_DEAL
                        {
                            ID = Guid.NewGuid(),
                            CONTENT_ID = ContentEntity.ID,
                            CONTENTDETAIL = arrCheckContent[j],
                            PERSCORE = 0m,
                            IS_DELETED = false,
                            ORG_ID = OrgID,
                            CREATE_TIME = createTime,
                            CONTENT_DEAL_NO = j + 1
                        };
                        listContentDealAdd.Add(ContentDealEntity);
                    }
                }

            }
            // Names are queued before the contents that hold their IDs, and contents before the
            // option rows that hold theirs; empty lists are skipped.
            UnifiedCommit(() =>
            {
                if (listContentNameAdd != null && listContentNameAdd.Any())
                    BantchSaveEntityNoCommit<T_SC_MT_CONTENT_NAME>(listContentNameAdd);
                if (listContentAdd != null && listContentAdd.Any())
                    BantchSaveEntityNoCommit<T_SC_MT_CONTENT>(listContentAdd);
                if (listContentDealAdd != null && listContentDealAdd.Any())
                    BantchSaveEntityNoCommit<T_SC_MT_CONTENT_DEAL>(listContentDealAdd);
            });
            // Msg gets the success text only after the commit; GetImportData returns it as the
            // result message.
            Msg = "导入成功！";
            return true;
        }
        /// <summary>
        /// 枚举转换
        /// </summary>
        /// <param name="MeetingType"></param>
        /// <returns></returns>
        private SCMEETINGTYPE? GetMeetingType(string MeetingType)
        {
            // Matches the five labels exactly, and callers trim the text first. Any other text
            // returns null, which the import's .Value calls rely on validation to rule out.
            SCMEETINGTYPE? _RepMonthType = null;
            switch (MeetingType)
            {
                case "普通会议":
                    _RepMonthType = SCMEETINGTYPE.ORDINARY;
                    break;
                case "文件审核会":
                    _RepMonthType = SCMEETINGTYPE.FORREV;
                    break;
                case "文件评审会":
                    _RepMonthType = SCMEETINGTYPE.FORREC;
                    break;
                case "安委会":
                    _RepMonthType = SCMEETINGTYPE.SECCOMMI;
                    break;
                case "基层安全会":
                    _RepMonthType = SCMEETINGTYPE.BASELEVSAF;
                    break;
                default:
                    break;
            }
            return _RepMonthType;
        }
        #endregion

        #endregion
    }
}
