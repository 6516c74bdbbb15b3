/*
 * Serves two endpoints. FullUpdate checks that the weighted test scores of a submitted
 * T_SE_SECONFIG total exactly 100 and then saves it. GetImportData copies each uploaded
 * spreadsheet to a temporary file, reads it into a DataTable and passes the first table to
 * InsertModel. InsertModel matches each row's person and certificate-type names against the
 * current organisation's records and builds one T_SE_RENEWAL_TRAIN per row. It adds them all in a
 * single UnifiedCommit, so a row that throws leaves nothing saved. Both endpoints run inside
 * SafeExecute, which returns the result as a JsonActionResult.
 */
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Entities.SE;
using NORNEZA.MS.Domain.Enums;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;
using System;
using static NORNEZA.MS.Domain.Entities.SE.T_SE_SECONFIG;

namespace NORNEZA.SC.WebApi.Controllers.Api.SE
{
    [Route("api/SE/SEConfig")]
    public class SEConfigController : AuthorizeApiController<T_SE_SECONFIG>
    {

        /// <summary>
        /// 保存调整情况
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost("FullUpdate")]
        public JsonActionResult<bool> FullUpdate([FromBody] T_SE_SECONFIG entity)
        {
            return SafeExecute<bool>(() =>
            {
                // The three count × score products must add up to exactly 100. For example, counts
                // 10, 5 and 5 with scores 4, 6 and 6 give 40 + 30 + 30 = 100 and pass. Any other
                // total throws before anything is saved.
                int sum = 0;
                var s = entity.S_TEST_COUNT;
                var m = entity.M_TEST_COUNT;
                var c = entity.C_TEST_COUNT;
                sum = s * entity.S_TEST_SCORE + m * entity.M_TEST_SCORE + c * entity.C_TEST_SCORE;
                // Moves the end time to the last second of its day. It formats the date with the
                // current culture's short date pattern and parses it back with the same culture. A
                // null DEP_TRAIN_PLAN_END_TIME makes .Value throw.
                entity.DEP_TRAIN_PLAN_END_TIME = DateTime.Parse(entity.DEP_TRAIN_PLAN_END_TIME.Value.ToShortDateString() + " 23:59:59");

                if (sum != 100)
                {
                    throw new Exception("请注意试题总分是否为100分!");
                }
                // The update is staged with the NoCommit call and only written when UnifiedCommit
                // completes.
                UnifiedCommit(() =>
                {
                    UpdateEntityNoCommit<T_SE_SECONFIG>(entity);
                });
                return true;
            });
        }

        /// <summary>
        /// 获取证书信息
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetImportData")]
        public JsonActionResult<ImportDataModel> GetImportData()
        {
            return SafeExecute(() =>
            {
                // The organisation comes from the session, not from the posted form. It scopes
                // both the lookups and the new rows in InsertModel.
                Guid? orgId = AppContext.CurrentSession.OrgId;
                var request = HttpContext.Request;
                //获取附件
                var relationId = request.Form["OrgId"];
                var model = new ImportDataModel();
                // Uploads are written under the application's base directory, and the folder is
                // created on first use.
                var tempDir = System.IO.Path.Combine(System.AppContext.BaseDirectory, "tempImportFiles");
                if (!System.IO.Directory.Exists(tempDir))
                    System.IO.Directory.CreateDirectory(tempDir);
                // Each uploaded file is processed on its own. model.Data and MessageList are
                // overwritten for every file, so with several files only the last file's message
                // is returned. With no files the model comes back empty.
                foreach (var f in request.Form.Files)
                {
                    var uploadFile = f;
                    // The name is prefixed with a timestamp down to the second, in 12-hour format.
                    // FileMode.CreateNew below throws if a file with this exact path already
                    // exists.
                    var tempFilePath = System.IO.Path.Combine(tempDir, $"{DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss")}_{System.IO.Path.GetFileName(uploadFile.FileName)}");

                    byte[] buffer = new byte[uploadFile.Length];
                    var uploadStream = uploadFile.OpenReadStream();
                    uploadStream.Read(buffer, 0, (int)uploadFile.Length);
                    using (var fileStream = new System.IO.FileStream(tempFilePath, System.IO.FileMode.CreateNew))
                    {
                        fileStream.Write(buffer, 0, buffer.Length);
                        fileStream.Flush();
                        fileStream.Close();
                    }
                    var sheetColumnIndex = new Dictionary<int, int>();
                    sheetColumnIndex.Add(0, 1);

                    // The dictionary entry 0 → 1 is passed to the reader as it stands. Only
                    // Tables[0] of the result is used.
                    var ds = FileUtils.ReadExcelByOledb(tempFilePath, sheetColumnIndex);

                    string strMsg = string.Empty;
                    var isSuccess = InsertModel(ds.Tables[0], orgId, ref strMsg);
                    try
                    {
                        // A failed delete is ignored, so cleanup cannot turn a completed import
                        // into an error response.
                        System.IO.File.Delete(tempFilePath);
                    }
                    catch { }

                    model.Data = strMsg;
                    model.MessageList = new List<string> { strMsg };
                }
                return model;
            });
        }


        /// <summary>
        /// Maps columns 0–7 of every row to a T_SE_RENEWAL_TRAIN. Column 0 is a person name and
        /// column 1 a certificate type name, both looked up in the organisation's records. Columns
        /// 2 and 3 are required text, column 4 is optional text, and columns 5, 6 and 7 are
        /// optional dates read with DateTime.Parse. On success Msg is set and true is returned;
        /// every failure throws instead of returning false.
        /// </summary>
        public bool InsertModel(System.Data.DataTable dtSource, Guid? orgId, ref string Msg, int rowIndex = 1)
        {
            Guid? userID = AppContext.CurrentSession.UserID;
            // Rejects a null table or one with fewer rows than rowIndex. With the default of 1, an
            // empty table fails.
            if (dtSource == null || dtSource.Rows.Count < rowIndex)
            {
                Msg = "未获取到导入数据";
                throw new Exception(Msg);
            }

            // Collects, for each row index, the indexes of empty cells among the first eight
            // columns. A table with fewer than eight columns makes the cell indexer throw.
            Dictionary<int, List<int>> dicErrorColumnIndex = new Dictionary<int, List<int>>();
            int rowCount = dtSource.Rows.Count;

            //验证数据
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    List<int> lstErrorIndex = null;
                    //判断必填数据是否为空
                    //否则累加错误信息
                    if (string.IsNullOrEmpty(dtSource.Rows[i][j].ToString().Trim()))
                    {
                        //跳过标题行
                        if (j == 0 && i != rowIndex)
                            continue;
                        if (lstErrorIndex == null)
                            lstErrorIndex = new List<int>();

                        lstErrorIndex.Add(j);
                    }
                    if (lstErrorIndex == null)
                        continue;

                    if (dicErrorColumnIndex.ContainsKey(i))
                        dicErrorColumnIndex[i].AddRange(lstErrorIndex);
                    else
                        dicErrorColumnIndex.Add(i, lstErrorIndex);
                }

            }
            if (!string.IsNullOrEmpty(Msg))
            {
                throw new Exception(Msg);
            }
            List<T_SE_RENEWAL_TRAIN> laws = new List<T_SE_RENEWAL_TRAIN>();
            // Both lists are loaded once per import and filtered by organisation. Only certificate
            // types not marked deleted, and users whose ENABLE_STATUS is 0, can be matched.
            var certificate = GetEntities<T_SE_CERTIFICATE_TYPE>(t => t.IS_DELETED == false, new BaseFilter(orgId));
            var users = GetEntities<T_FM_USER>(t => t.ENABLE_STATUS == 0, new BaseFilter(orgId));
            DateTime now = DateTime.Now;
            for (int i = 0; i < rowCount; i++)
            {
                T_SE_RENEWAL_TRAIN renewal = new T_SE_RENEWAL_TRAIN();
                renewal.ID = Guid.NewGuid();

                // Requires a session user, because .Value throws when UserID is null. The value is
                // then replaced by the matched user's ID, or the row throws.
                renewal.USER_ID = userID.Value;
                // The cell is trimmed before comparing. When several users share the name, the
                // first one found is used.
                if (users.FirstOrDefault(t => t.NAME == dtSource.Rows[i][0].ToString().Trim()) != null)
                {
                    renewal.USER_ID = users.FirstOrDefault(t => t.NAME == dtSource.Rows[i][0].ToString().Trim()).ID;
                }
                else
                {
                    throw new Exception($"人员:{dtSource.Rows[i][0].ToString().Trim()}未找到");
                }

                if (certificate.FirstOrDefault(t => t.NAME == dtSource.Rows[i][1].ToString().Trim()) != null)
                {
                    renewal.CERTIFICATE_TYPE_ID = certificate.FirstOrDefault(t => t.NAME == dtSource.Rows[i][1].ToString().Trim()).ID;
                }
                else
                {
                    throw new Exception($"证书类别:{dtSource.Rows[i][1].ToString().Trim()}未找到");
                }



                if (!string.IsNullOrEmpty(dtSource.Rows[i][2].ToString().Trim()))
                {
                    renewal.CERTIFICATE_NAME = dtSource.Rows[i][2].ToString().Trim();
                }
                else
                {
                    throw new Exception($"名称不能为空!");
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][3].ToString().Trim()))
                {
                    renewal.CERTIFICATE_CODE = dtSource.Rows[i][3].ToString().Trim();
                }
                else
                {
                    throw new Exception($"证书编号不能为空!");
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][4].ToString().Trim()))
                {
                    renewal.CERTIFICATE_AUTHORITY = dtSource.Rows[i][4].ToString().Trim();
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][5].ToString().Trim()))
                {
                    // Parsing uses the current culture. A cell that is not a recognisable date
                    // throws and aborts the whole import.
                    renewal.ISSUE_DATE = DateTime.Parse(dtSource.Rows[i][5].ToString().Trim());
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][6].ToString().Trim()))
                {
                    renewal.EXPIRY_DATE = DateTime.Parse(dtSource.Rows[i][6].ToString().Trim());
                }

                if (!string.IsNullOrEmpty(dtSource.Rows[i][7].ToString().Trim()))
                {
                    renewal.REVIEW_DATE = DateTime.Parse(dtSource.Rows[i][7].ToString().Trim());
                }

                renewal.ORG_ID = orgId;
                laws.Add(renewal);

            }

            // All rows are added in one commit, and only after every row has been built.
            UnifiedCommit(() =>
            {
                if (laws != null && laws.Any())
                    BantchAddEntityNoCommit<T_SE_RENEWAL_TRAIN>(laws);
            });


            Msg = "导入成功！";
            return true;
        }

    }
}
