/*
 * Serves as the HTTP API for stored files. The generic list, page, get, update and delete
 * endpoints forward to the base controller. The upload endpoints save each posted file to disk
 * under the Img_Local folder and also store its bytes in T_PF_FILE records. Uploads whose
 * extension the converter supports are turned into page images, either by posting to the
 * SapInvokeHost service or by a local converter, and each image is stored with a numbered
 * T_PF_IMG_FILE_DETAIL row under a T_PF_IMG_FILE group. GetFilePath(Guid) builds the dated
 * relative folder the uploads write to. Download endpoints stream database or disk bytes through
 * SetData, which needs synchronous IO switched on first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.AspNetCore.Mvc;

using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;
using System.Net.Http;
using System.Net;
using System.IO;

using NORNEZA.Infrastructure.Api;
using Microsoft.AspNetCore.Http;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities.FM;
using Autofac;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// Each action adds its own segment to this route prefix, giving paths such as
    /// api/PF/File/Paged. The base class is closed over T_PF_FILE, so its generic helpers act on
    /// that entity.
    /// </summary>
    [Route("api/PF/File")]
    public class FileController : NORNEZA.Infrastructure.Api.NORNEZAApiController<T_PF_FILE>
    {
        /// <summary>
        /// Entities, OrderEntities, Paged, OrderPaged, Delete, Update, BatchDelete and Get hold no
        /// logic of their own. Each passes its input to the matching Wit* helper of the base
        /// controller and returns that result unchanged, with null as the first argument where one
        /// is taken.
        /// </summary>
        [HttpPost]
        [Route("Entities")]
        public JsonActionResult<IEnumerable<T_PF_FILE>> Entities([FromBody]KeywordFilter filter)
        {
            return WitEntities(null, filter);
        }

        [HttpPost]
        [Route("OrderEntities")]
        public JsonActionResult<IEnumerable<T_PF_FILE>> OrderEntities([FromBody]KeywordFilter filter)
        {
            return WitOrderEntities(null, filter);
        }

        [HttpPost]
        [Route("Paged")]
        public PagedActionResult<T_PF_FILE> Paged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitPaged(null, pageFilter);
        }

        [HttpPost]
        [Route("OrderPaged")]
        public PagedActionResult<T_PF_FILE> OrderPaged([FromBody]KeywordPageFilter pageFilter)
        {
            return WitOrderPaged(null, pageFilter);
        }

        /// <summary>
        /// Delete and BatchDelete are bound to GET, so their key or keys come from the query
        /// string, not from a body.
        /// </summary>
        [HttpGet]
        [Route("Delete")]
        public JsonActionResult<bool> Delete(string id)
        {
            return WitDelete(id);
        }

        [HttpPost]
        [Route("Update")]
        public JsonActionResult<bool> Update([FromBody]T_PF_FILE entity)
        {
            return WitUpdate(entity);
        }

        [HttpGet]
        [Route("BatchDelete")]
        public JsonActionResult<bool> BatchDelete(string ids)
        {
            return WitBatchDelete(ids);
        }

        [HttpPost]
        [Route("Get")]
        public JsonActionResult<T_PF_FILE> Get([FromBody]KeywordFilter filter)
        {
            return WitEntity(null, filter);
        }

        #region 单个图片上传
        /// <summary>
        /// 获取文件从网络磁盘中
        /// </summary>
        [HttpGet]
        [Route("GetFileFromWebApi")]
        public ActionResult GetFileFromWebApi(string strServerPath, string strfileName)
        {
            // The organisation id is read only when the request carries form content; otherwise it
            // stays null and the parsed value falls back to Guid.Empty. A non-null value that is
            // not a valid Guid makes the constructor throw FormatException.
            var request = HttpContext.Request;
            var orgId = request.HasFormContentType ? request.Form["OrgId"][0] : null;
            Guid tOrgID = orgId == null ? Guid.Empty : new Guid(orgId);
            // strServerPath is the stored FILE_PATH, which already holds the dated folder under Img_Local
            string localPath = ConfigurationManager.AppSettings["Img_Local"];
            string basePath = localPath;
            // This is plain concatenation, so strServerPath must start with a separator, as paths
            // from GetFilePath(Guid) do ("/yyyy/yyyyMM/..."), unless Img_Local already ends with
            // one.
            string allPath = basePath + strServerPath;
            // The containment check runs first. A path that climbs out of Img_Local through ".."
            // segments gets the not-found message even when the file exists.
            if (IsInsideFolder(basePath, allPath) && System.IO.File.Exists(allPath))
            {
                // The fixed octet-stream type and the strfileName download name make the client
                // save the file rather than display it.
                return File(new FileStream(allPath, FileMode.Open), "application/octet-stream", strfileName);
            }
            else
            {
                return Content("需要下载的文件已不存在！");
            }
        }

        /// <summary>
        /// Resolves both paths with Path.GetFullPath, which collapses "." and ".." segments against
        /// the current directory. filePath is accepted only when its full form starts with the base
        /// folder plus a trailing separator. An empty base falls back to the current directory; an
        /// empty target returns false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return false;
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The separator is appended so that a sibling folder whose name merely begins with the
            // base name fails. Example: base C:\store gives root C:\store\, so C:\store\a.png
            // passes while C:\store2\a.png and C:\store\..\x.png fail.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string target = Path.GetFullPath(filePath);
            // The ordinal comparison is case-sensitive, so a target that differs from the root
            // only in letter case is rejected.
            return target.StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        [HttpPost]
        [Route("UploadFileToImage")]
        public JsonActionResult<object> UploadFileToImage()
        {
            // The lambda saves every posted file to disk and builds its records in memory. The
            // three batch adds at the end are the first point where anything is handed to the data
            // layer, so an exception inside the loop leaves files on disk but passes no records
            // on.
            return SafeExecute(() =>
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                var request = HttpContext.Request;

                // Indexing [0] needs the field to be present. An absent OrgId has no element 0,
                // and StringValues throws IndexOutOfRangeException before the empty check below
                // runs.
                var orgId = request.Form["OrgId"][0];

                var isSaveSelf = request.Form["IsSaveSelf"].Any() ? request.Form["IsSaveSelf"][0] : "false";

                if (string.IsNullOrEmpty(orgId)) throw new Exception("组织不允许为空");

                Guid tOrgID = new Guid(orgId);

                var imgDes = new List<string>();
                DateTime date = DateTime.Now;

                // The relative folder is computed once per request, so all files posted together
                // land in the same folder.
                string relativeDate = GetFilePath(tOrgID);
                //已经计算完的路径切换到上传盘  路径盘符

                string path = ConfigurationManager.AppSettings["Img_Local"] + relativeDate;
                var imgHelper = new NORNEZA.Utility.ImageConverterFactory();
                //增加API 转发请求 因为前期日志请求需要文件转图片 但是在webapi无法加载nuget 所以后面在sapapi转发处理完成再返回处理

                string sapInvokeHost = ConfigurationManager.AppSettings["SapInvokeHost"];

                var files = new List<T_PF_FILE>();
                var imgFiles = new List<T_PF_IMG_FILE>();
                var imgFileDetails = new List<T_PF_IMG_FILE_DETAIL>();

                var formFileCollection = request.Form.Files;
                // Directory.CreateDirectory also creates any missing parent levels, such as the
                // year and month folders.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                foreach (var item in formFileCollection)
                {
                    if (item != null)
                    {
                        var fileExtension = Path.GetExtension(item.FileName);//返回文件的扩展名
                        // The stored name is a 15-digit timestamp (yyMMddhhmmssfff), then a number
                        // from 100 to 998 (Next excludes its upper bound), then the original
                        // extension. For example, report.docx is saved as 18 digits followed by
                        // .docx. The client's name survives only in the database records.
                        string fileName = DateTime.Now.ToString("yyMMddhhmmssfff");
                        string number = Convert.ToString(new Random().Next(100, 999));
                        string allNames = fileName + number + fileExtension;
                        // File.Create overwrites any existing file of that name. The disk copy is
                        // written before any conversion, so it remains even if a later step
                        // throws.
                        using (FileStream fs = System.IO.File.Create(path + allNames))
                        {
                            item.CopyTo(fs);
                            fs.Flush();
                        }

                        imgDes.Add(relativeDate + allNames);

                        #region 转换文件
                        var fileName1 = item.FileName;
                        // The extension is taken from the last dot. A name with no dot gives index
                        // -1, and Substring(-1) throws ArgumentOutOfRangeException, which ends
                        // this lambda.
                        var index = fileName1.LastIndexOf(".");
                        var houzhui = fileName1.Substring(index);
                        var imgFilesTemp = new List<ConvertImageFile>();
                        // Support picks one of two shapes. A convertible upload keeps its original
                        // bytes as the group's main file plus one file per converted image. Any
                        // other upload is itself the single image of its group.
                        bool isSupport = imgHelper.Support(houzhui);
                        bool needSaveToFiles = true;
                        // One group record per upload; its ID is what the detail rows point to and
                        // what the response reports.
                        var imgFile = new T_PF_IMG_FILE { FILE_NAME = fileName1, FILE_TYPE = item.ContentType, ORG_ID = tOrgID };//图片文件  图片路径 原始路径
                        Stream stream = item.OpenReadStream();
                        if (isSupport)
                        {
                            if (!string.IsNullOrEmpty(sapInvokeHost))
                            {
                                var param = new ConvertImageFileParam();
                                param.FileName = fileName1;
                                byte[] b = new byte[item.Length];
                                // The freshly opened stream is at position 0, so this reads the
                                // whole upload for the converter service. If the reply is null or
                                // holds no files, imgFilesTemp stays empty and the upload gets no
                                // detail rows.
                                stream.Read(b, 0, (int)item.Length);
                                param.FileData = b;
                                // The endpoint path is appended directly, so the SapInvokeHost
                                // value needs a trailing slash to form a valid URL.
                                var url = sapInvokeHost + "ImageConvert/ImageConvert";
                                var result1 = NORNEZA.Infrastructure.Core.WebUtils.Execute<ConvertImageFileParam>(url, param, string.Empty);
                                if (result1 != null && result1.Files != null && result1.Files.Any()) imgFilesTemp.AddRange(result1.Files);
                            }
                            else
                            {
                                var imgHelper1 = imgHelper.CreateImageConverter(fileName1);
                                // The local converter reads the stream and appends its images to
                                // imgFilesTemp. Because it has already read the stream, the step
                                // below rewinds it.
                                imgHelper1.ConvertToImage(fileName1, stream, imgFilesTemp);
                            }

                            if (needSaveToFiles)
                            {
                                byte[] b = new byte[item.Length];
                                // The conversion step has already consumed the stream; without
                                // this rewind the read would return no bytes.
                                stream.Position = 0;
                                stream.Read(b, 0, (int)item.Length);
                                // This record holds the untouched upload and becomes the group's
                                // Nav_File, so result.imgFilePath names the disk copy written
                                // above.
                                var file = new T_PF_FILE { FILE_NAME = fileName1, FILE_TYPE = item.ContentType, ORG_ID = tOrgID, FILE_PATH = relativeDate + allNames, FILE_DATA = b };//图片文件本身  相对路径  文件路径
                                imgFile.FILE_ID = file.ID;
                                imgFile.Nav_File = file;
                                files.Add(file);
                            }
                        }
                        else
                        {
                            // An unsupported upload becomes a single pseudo image carrying the
                            // original name, content type and bytes. It then flows through the
                            // same detail-row loop as converted pages.
                            var f = new ConvertImageFile();
                            f.FileName = fileName1;
                            f.FileType = item.ContentType;
                            byte[] b = new byte[item.Length];
                            stream.Read(b, 0, (int)item.Length);
                            f.FileData = b;
                            imgFilesTemp.Add(f);
                        }

                        if (imgFilesTemp.Any())
                        {
                            // NUM is the 1-based page order within the group: three converted
                            // pages get 1, 2 and 3.
                            var indexTemp = 1;
                            foreach (var item1 in imgFilesTemp)
                            {
                                // Every page record reuses the upload's FILE_PATH, so disk-based
                                // downloads of a page return the original upload's bytes; the
                                // page's own bytes live only in FILE_DATA.
                                var file = new T_PF_FILE { ID = Guid.NewGuid(), FILE_NAME = item1.FileName, FILE_TYPE = item1.FileType, FILE_PATH = relativeDate + allNames, ORG_ID = tOrgID, FILE_DATA = item1.FileData };//图片文件本身   相对路径  文件路径
                                // Only unsupported uploads point the group at the page record
                                // itself. imgFilesTemp then holds exactly one entry, so that
                                // record becomes Nav_File. For supported uploads, Nav_File stays
                                // on the original set above.
                                if (!isSupport & needSaveToFiles)
                                {
                                    imgFile.FILE_ID = file.ID;
                                    imgFile.Nav_File = file;
                                }
                                var imgFileDetail = new T_PF_IMG_FILE_DETAIL { ORG_ID = tOrgID, IMG_FILE_ID = imgFile.ID, FILE_ID = file.ID, NUM = indexTemp };
                                indexTemp += 1;
                                files.Add(file);
                                imgFileDetails.Add(imgFileDetail);
                            }
                        }
                        #endregion
                        imgFiles.Add(imgFile);
                        // Each iteration overwrites these fields, so when several files are posted
                        // the response reports only the last file's group ID and path.
                        result.imgFileID = imgFile.ID;
                        result.imgFilePath = imgFile.Nav_File?.FILE_PATH;
                        
                    }
                }

                // Files are passed in before the group and detail records that carry their IDs,
                // and groups before the details that reference them.
                BantchAddEntity(files);
                BantchAddEntity(imgFiles);
                BantchAddEntity(imgFileDetails);

                return result;
            });
            
        }

        /// <summary>
        /// 单个文件上传(手写文件)
        /// </summary>
        [HttpPost]
        [Route("UploadFileEditSign")]
        public JsonActionResult<object> UploadFileEditSign()
        {
            // Runs the same per-file save and conversion as UploadFileToImage. It then replaces
            // the posting user's signature record with one pointing at the first group built by
            // this request.
            return SafeExecute(() =>
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                var request = HttpContext.Request;

                var orgId = request.Form["OrgId"][0];
                if (string.IsNullOrEmpty(orgId)) throw new Exception("组织不允许为空");

                Guid tOrgID = new Guid(orgId);

                var imgDes = new List<string>();
                DateTime date = DateTime.Now;

                string relativeDate = GetFilePath(tOrgID);
                //已经计算完的路径切换到上传盘  路径盘符

                string path = ConfigurationManager.AppSettings["Img_Local"] + relativeDate;

                var imgHelper = new NORNEZA.Utility.ImageConverterFactory();
                //增加API 转发请求 因为前期日志请求需要文件转图片 但是在webapi无法加载nuget 所以后面在sapapi转发处理完成再返回处理

                string sapInvokeHost = ConfigurationManager.AppSettings["SapInvokeHost"];

                var files = new List<T_PF_FILE>();
                var imgFiles = new List<T_PF_IMG_FILE>();
                var imgFileDetails = new List<T_PF_IMG_FILE_DETAIL>();

                var formFileCollection = request.Form.Files;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // This loop matches UploadFileToImage step for step, and UploadFile nearly so. A
                // change to one copy usually needs the same change in the others.
                foreach (var item in formFileCollection)
                {
                    if (item != null)
                    {
                        var fileExtension = Path.GetExtension(item.FileName);//返回文件的扩展名
                        string fileName = DateTime.Now.ToString("yyMMddhhmmssfff");
                        string number = Convert.ToString(new Random().Next(100, 999));
                        string allNames = fileName + number + fileExtension;
                        using (FileStream fs = System.IO.File.Create(path + allNames))
                        {
                            item.CopyTo(fs);
                            fs.Flush();
                        }

                        imgDes.Add(relativeDate + allNames);

                        #region 转换文件
                        var fileName1 = item.FileName;
                        var index = fileName1.LastIndexOf(".");
                        var houzhui = fileName1.Substring(index);
                        var imgFilesTemp = new List<ConvertImageFile>();
                        bool isSupport = imgHelper.Support(houzhui);
                        bool needSaveToFiles = true;
                        var imgFile = new T_PF_IMG_FILE { FILE_NAME = fileName1, FILE_TYPE = item.ContentType, ORG_ID = tOrgID };//图片文件  图片路径 原始路径
                        Stream stream = item.OpenReadStream();
                        if (isSupport)
                        {
                            if (!string.IsNullOrEmpty(sapInvokeHost))
                            {
                                var param = new ConvertImageFileParam();
                                param.FileName = fileName1;
                                byte[] b = new byte[item.Length];
                                stream.Read(b, 0, (int)item.Length);
                                param.FileData = b;
                                var url = sapInvokeHost + "ImageConvert/ImageConvert";
                                var result1 = NORNEZA.Infrastructure.Core.WebUtils.Execute<ConvertImageFileParam>(url, param, string.Empty);
                                if (result1 != null && result1.Files != null && result1.Files.Any()) imgFilesTemp.AddRange(result1.Files);
                            }
                            else
                            {
                                var imgHelper1 = imgHelper.CreateImageConverter(fileName1);
                                imgHelper1.ConvertToImage(fileName1, stream, imgFilesTemp);
                            }

                            if (needSaveToFiles)
                            {
                                byte[] b = new byte[item.Length];
                                stream.Position = 0;
                                stream.Read(b, 0, (int)item.Length);
                                var file = new T_PF_FILE { FILE_NAME = fileName1, FILE_TYPE = item.ContentType, ORG_ID = tOrgID, FILE_PATH = relativeDate + allNames, FILE_DATA = b };//图片文件本身  文件路径 相对路径
                                imgFile.FILE_ID = file.ID;
                                imgFile.Nav_File = file;
                                files.Add(file);
                            }
                        }
                        else
                        {
                            var f = new ConvertImageFile();
                            f.FileName = fileName1;
                            f.FileType = item.ContentType;
                            byte[] b = new byte[item.Length];
                            stream.Read(b, 0, (int)item.Length);
                            f.FileData = b;
                            imgFilesTemp.Add(f);
                        }

                        if (imgFilesTemp.Any())
                        {
                            var indexTemp = 1;
                            foreach (var item1 in imgFilesTemp)
                            {
                                var file = new T_PF_FILE { ID = Guid.NewGuid(), FILE_NAME = item1.FileName, FILE_TYPE = item1.FileType, FILE_PATH = relativeDate + allNames, ORG_ID = tOrgID, FILE_DATA = item1.FileData };//图片文件本身
                                if (!isSupport & needSaveToFiles)
                                {
                                    imgFile.FILE_ID = file.ID;
                                    imgFile.Nav_File = file;
                                }
                                var imgFileDetail = new T_PF_IMG_FILE_DETAIL { ORG_ID = tOrgID, IMG_FILE_ID = imgFile.ID, FILE_ID = file.ID, NUM = indexTemp };
                                indexTemp += 1;
                                files.Add(file);
                                imgFileDetails.Add(imgFileDetail);
                            }
                        }
                        #endregion
                        imgFiles.Add(imgFile);
                        
                        result.imgFileID = imgFile.ID;
                        result.imgFilePath = imgFile.Nav_File?.FILE_PATH;
                    }
                }

                #region 处理签名档

                // userID is required. A missing field throws on [0] and a malformed value throws
                // FormatException. In both cases the uploads are already on disk but no record has
                // been passed on yet.
                var userId = new Guid(request.Form["userID"][0]);
                // The existing signature, if any, is found by user. Only its ID is collected, so
                // the delete below removes exactly that row and no other.
                var old = GetEntity<T_FM_USER_SIGN_FILE>(t => t.USER_ID == userId);
                var deleteSignFileIds = new List<Guid>();
                if (old != null)
                {
                    if (old != null)
                    {

                        deleteSignFileIds.Add(old.ID);
                    }
                }

                // FirstOrDefault returns null when no file was posted, and reading .ID then throws
                // NullReferenceException, so this endpoint needs at least one file. With several
                // files, only the first group becomes the signature.
                var t_FM_USER_SIGN_FILE = new T_FM_USER_SIGN_FILE { ID = Guid.NewGuid(), USER_ID = userId, IMG_FILE_ID = imgFiles.FirstOrDefault().ID, ORG_ID = tOrgID };
                #endregion

                BantchAddEntity(files);
                BantchAddEntity(imgFiles);
                BantchAddEntity(imgFileDetails);
                // The old row's delete is issued without commit and before AddEntity, so the user
                // moves from the old signature to the new one in this step.
                if (deleteSignFileIds.Any()) DeleteEntityNoCommit<T_FM_USER_SIGN_FILE>(t => deleteSignFileIds.Contains(t.ID));
                if (t_FM_USER_SIGN_FILE != null) AddEntity(t_FM_USER_SIGN_FILE);
                return result;
            });
        }

        #endregion

        #region 单个文件上传(word) 会将pdf转为word 再转为图片
        /// <summary>
        /// 单个文件上传(word) 会将pdf转为word 再转为图片
        /// </summary>
        [HttpPost]
        [Route("UploadFile")]
        public JsonActionResult<object> UploadFile()
        {

            // Unlike the other two uploads, this one lets the caller pass imgFileID so that
            // successive calls attach their files to one group ID. The result field set after the
            // loop returns that ID for the next call.
            return SafeExecute(() =>
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                var request = HttpContext.Request;

                var orgId = request.Form["OrgId"][0];
                //图片组ID
                string imgFileID = string.Empty;
                if (request.Form.ContainsKey("imgFileID"))
                {
                    imgFileID = request.Form["imgFileID"][0];
                }

                var isSaveSelf = request.Form["IsSaveSelf"].Any() ? request.Form["IsSaveSelf"][0] : "false";

                if (string.IsNullOrEmpty(orgId)) throw new Exception("组织不允许为空");

                Guid tOrgID = new Guid(orgId);
                Guid tImgFileID = Guid.Empty;
                // A value that is not a valid Guid is swallowed by the empty catch and treated
                // like an absent one. A new Guid is generated, which starts a new group.
                if (imgFileID != null && !string.IsNullOrEmpty(imgFileID))
                {
                    try
                    {
                        tImgFileID = new Guid(imgFileID.ToString());

                    }
                    catch { }
                }
                if (tImgFileID == Guid.Empty)
                {
                    tImgFileID = Guid.NewGuid();
                }

                DateTime date = DateTime.Now;

                string relativeDate = GetFilePath(tOrgID);

                string path = ConfigurationManager.AppSettings["Img_Local"] + relativeDate;


                var imgHelper = new NORNEZA.Utility.ImageConverterFactory();
                //增加API 转发请求 因为前期日志请求需要文件转图片 但是在webapi无法加载nuget 所以后面在sapapi转发处理完成再返回处理

                string sapInvokeHost = ConfigurationManager.AppSettings["SapInvokeHost"];

                var files = new List<T_PF_FILE>();
                var imgFiles = new List<T_PF_IMG_FILE>();
                var imgFileDetails = new List<T_PF_IMG_FILE_DETAIL>();

                var formFileCollection = request.Form.Files;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                foreach (var item in formFileCollection)
                {
                    if (item != null)
                    {
                        var fileExtension = Path.GetExtension(item.FileName);//返回文件的扩展名
                        string fileName = DateTime.Now.ToString("yyMMddhhmmssfff");
                        string number = Convert.ToString(new Random().Next(100, 999));
                        string allNames = fileName + number + fileExtension;
                        using (FileStream fs = System.IO.File.Create(path + allNames))
                        {
                            item.CopyTo(fs);
                            fs.Flush();
                        }


                        #region 转换文件
                        var fileName1 = item.FileName;
                        var index = fileName1.LastIndexOf(".");
                        var houzhui = fileName1.Substring(index);
                        var imgFilesTemp = new List<ConvertImageFile>();
                        bool isSupport = imgHelper.Support(houzhui);
                        bool needSaveToFiles = true;
                        // tImgFileID is fixed before the loop, so posting two files in one request
                        // builds two group records with the same ID.
                        var imgFile = new T_PF_IMG_FILE { ID = tImgFileID, FILE_NAME = fileName1, FILE_TYPE = item.ContentType, ORG_ID = tOrgID };//图片文件  图片路径 原始路径
                        Stream stream = item.OpenReadStream();
                        if (isSupport)
                        {
                            if (!string.IsNullOrEmpty(sapInvokeHost))
                            {
                                var param = new ConvertImageFileParam();
                                param.FileName = fileName1;
                                byte[] b = new byte[item.Length];
                                stream.Read(b, 0, (int)item.Length);
                                param.FileData = b;
                                var url = sapInvokeHost + "ImageConvert/ImageConvert";
                                var result1 = NORNEZA.Infrastructure.Core.WebUtils.Execute<ConvertImageFileParam>(url, param, string.Empty);
                                if (result1 != null && result1.Files != null && result1.Files.Any()) imgFilesTemp.AddRange(result1.Files);
                            }
                            else
                            {
                                var imgHelper1 = imgHelper.CreateImageConverter(fileName1);
                                imgHelper1.ConvertToImage(fileName1, stream, imgFilesTemp);
                            }
                            if (needSaveToFiles)
                            {
                                byte[] b = new byte[item.Length];
                                stream.Position = 0;
                                stream.Read(b, 0, (int)item.Length);
                                var file = new T_PF_FILE { FILE_NAME = fileName1, FILE_TYPE = item.ContentType, ORG_ID = tOrgID, FILE_PATH = relativeDate + allNames, FILE_DATA = b };//图片文件本身 文件路径 相对路径
                                imgFile.FILE_ID = file.ID;
                                imgFile.Nav_File = file;
                                files.Add(file);
                            }
                        }
                        else
                        {
                            var f = new ConvertImageFile();
                            // Here the pseudo image is named with the generated disk name
                            // (allNames), not the client's file name as in the other two uploads.
                            f.FileName = allNames;
                            f.FileType = item.ContentType;
                            byte[] b = new byte[item.Length];
                            stream.Read(b, 0, (int)item.Length);
                            f.FileData = b;
                            imgFilesTemp.Add(f);
                        }

                        if (imgFilesTemp.Any())
                        {
                            var indexTemp = 1;
                            foreach (var item1 in imgFilesTemp)
                            {
                                var file = new T_PF_FILE { ID = Guid.NewGuid(), FILE_NAME = item1.FileName, FILE_TYPE = item1.FileType, FILE_PATH = relativeDate + allNames, ORG_ID = tOrgID, FILE_DATA = item1.FileData };//图片文件本身   相对路径   文件路径
                                if (!isSupport & needSaveToFiles)
                                {
                                    imgFile.FILE_ID = file.ID;
                                    imgFile.Nav_File = file;
                                }
                                var imgFileDetail = new T_PF_IMG_FILE_DETAIL { ORG_ID = tOrgID, IMG_FILE_ID = imgFile.ID, FILE_ID = file.ID, NUM = indexTemp };
                                indexTemp += 1;
                                files.Add(file);

                                imgFileDetails.Add(imgFileDetail);
                            }
                        }
                        #endregion
                        imgFiles.Add(imgFile);
                        //处理完成 返回图片ID 方便下一组图片挂载同一群组 
                        result.imgFileID = imgFile.ID;
                        result.imgFilePath = imgFile.Nav_File?.FILE_PATH;
                    }
                }

                BantchAddEntity(files);
                BantchAddEntity(imgFiles);
                BantchAddEntity(imgFileDetails);
                return result;
            });
        }
        #endregion

        #region 文件下载
        /// <summary>
        /// 文件下载
        /// </summary>
        [HttpGet]
        [Route("GetFile")]
        public void GetFile(string id)
        {
            // The action returns void and writes the body itself. An empty id or an unknown record
            // ends with an empty 200 response rather than an error.
            if (string.IsNullOrEmpty(id)) return;
            var file = GetEntity<T_PF_FILE>(id);

            if (file == null) return;

            //允许同步
            var syncIOFeature = HttpContext.Features.Get<Microsoft.AspNetCore.Http.Features.IHttpBodyControlFeature>();
            if (syncIOFeature != null)
            {
                syncIOFeature.AllowSynchronousIO = true;
            }
            SetData(file.FILE_NAME, file.FILE_TYPE, file.FILE_DATA);
        }

        [HttpGet]
        [Route("GetFilePath")]
        public JsonActionResult<string> GetFilePath(string id)
        {
            return SafeExecute(() =>
            {
                // An empty string comes back both for an empty id and for an unknown record, so
                // callers cannot tell these apart from a record whose path is empty.
                if (string.IsNullOrEmpty(id)) return "";
                var file = GetEntity<T_PF_FILE>(id);

                if (file == null) return "";

                return file.FILE_PATH;
            });
        }

        [HttpGet]
        [Route("GetFileByName")]
        public void GetFileByName(string name)
        {
            if (string.IsNullOrEmpty(name)) return;
            // File names are not unique, because uploads keep the client's name. Which of several
            // matches comes back depends on GetEntity.
            var file = GetEntity<T_PF_FILE>(t => t.FILE_NAME == name);

            if (file == null) return;

            //允许同步
            var syncIOFeature = HttpContext.Features.Get<Microsoft.AspNetCore.Http.Features.IHttpBodyControlFeature>();
            if (syncIOFeature != null)
            {
                syncIOFeature.AllowSynchronousIO = true;
            }
            SetData(file.FILE_NAME, file.FILE_TYPE, file.FILE_DATA);
        }

        [HttpGet]
        [Route("GetFileByPath")]
        public void GetFileByPath(string id)
        {
            if (string.IsNullOrEmpty(id)) return;
            var file = GetEntity<T_PF_FILE>(id);

            if (file == null) return;
            //允许同步
            var syncIOFeature = HttpContext.Features.Get<Microsoft.AspNetCore.Http.Features.IHttpBodyControlFeature>();
            if (syncIOFeature != null)
            {
                syncIOFeature.AllowSynchronousIO = true;
            }
            // FILE_PATH is stored relative to the file store (Img_Local), as the uploads write it
            string path = ConfigurationManager.AppSettings["Img_Local"] + file.FILE_PATH;
            // The disk copy is read whole into memory instead of using FILE_DATA. A missing file
            // throws FileNotFoundException or DirectoryNotFoundException.
            byte[] data = System.IO.File.ReadAllBytes(path);
            SetData(file.FILE_NAME, file.FILE_TYPE, data);
        }

        /// <summary>
        /// Writes data in 1024-byte chunks, waiting on each async write and flushing after it, and
        /// stops early if the client disconnects. Example: 2500 bytes go out as 1024, 1024 and 452.
        /// Content-Length is set to the full size first, so an aborted download ends with fewer
        /// bytes than announced.
        /// </summary>
        private void SetData(string fileName, string contentType, byte[] data)
        {
            var response = HttpContext.Response;
            response.ContentType = contentType;
            // URL-encoding keeps non-ASCII names within header rules; WebUtility.UrlEncode turns
            // spaces into '+'.
            var fn = WebUtility.UrlEncode(fileName);

            response.Headers.Add("Content-Disposition", "attachment;filename=" + fn);
            //每次下载1024字节
            int bufferSize = 1024;
            // The using disposes the response body stream once the loop has finished or broken
            // off.
            using (Response.Body)
            {
                Int64 dataToRead = data.Length;
                Response.ContentLength = dataToRead;
                byte[] buffer;
                Int64 posiblel = 0;

                while (posiblel < dataToRead)
                {
                    if (HttpContext.RequestAborted.IsCancellationRequested)
                    {
                        break;
                    }
                    buffer = new byte[bufferSize];
                    // The chunk length is the smaller of bufferSize and the bytes left. The int
                    // cast is reached only when the remainder is at most 1024, so it cannot
                    // overflow.
                    int lenth1 = data.Length - posiblel > bufferSize ? bufferSize : data.Length - (int)posiblel;
                    Array.Copy(data, posiblel, buffer, 0, lenth1);
                    var response1 = Response.Body.WriteAsync(buffer, 0, lenth1);
                    response1.Wait();
                    Response.Body.Flush();
                    posiblel += lenth1;
                }
            }
        }
        #endregion

        #region 获取路径
        /// <summary>
        /// 获取路径
        /// </summary>
        public System.String GetFilePath(Guid OrgId)
        {
            // Builds "/yyyy/yyyyMM/yyyyMMdd/hhmmssfff/" from the current time. When a FilePathHead
            // member has a Description equal to the organisation ID, the path gets a "/MemberName"
            // prefix. The comparison is exact against the upper-case, hyphenated Guid string, so
            // descriptions must be written that way. Guid.Empty or no match leaves the prefix off.
            string orgid = OrgId.ToString().ToUpperInvariant();

            var relativeDate = "";
            if (OrgId != Guid.Empty)
            {
                var strs = EnumToList<NORNEZA.BaseData.Domain.Enums.PF.FilePathHead>();


                var find = strs.FirstOrDefault(e => e.Desction == orgid);
                if (find != null)
                {
                    relativeDate = find.EnumName;
                }
            }

            var date = DateTime.Now;
            string times = DateTime.Now.ToString("hhmmssfff");
            // Leading and trailing slashes let the uploads append this directly to Img_Local and
            // then append a file name.
            string allPath = string.Format(@"/{0}/{1}/{2}/{3}/", date.ToString("yyyy"),date.ToString("yyyyMM"), date.ToString("yyyyMMdd"), times);
            return string.IsNullOrEmpty(relativeDate) ? allPath : "/" + relativeDate + allPath;
        }

        //2021-12-28 投诉处理 转为枚举读取  有单位要求自定义盘区
        public static List<EnumberEntity> EnumToList<T>()
        {
            // Turns each value of enum T into an EnumberEntity with its name, integer value and
            // Description text; members without a DescriptionAttribute keep Desction at its
            // default. T must be an enum type, or Enum.GetValues throws ArgumentException.
            List<EnumberEntity> enumberEntitys = new List<EnumberEntity>();
            foreach (var item in Enum.GetValues(typeof(T)))
            {
                EnumberEntity enumberEntity = new EnumberEntity();

                // The attribute is read from the field named by ToString. If two members share a
                // value, ToString yields one of their names, so both entries carry that member's
                // name and attribute.
                var descriptions = item.GetType().GetField(item.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true);
                if (descriptions != null && descriptions.Length > 0)
                {
                    var description = descriptions[0] as System.ComponentModel.DescriptionAttribute;
                    enumberEntity.Desction = description.Description;
                }
                // Convert.ToInt32 throws OverflowException for values outside the int range, which
                // can occur in enums based on wider integer types.
                enumberEntity.EnumValue = Convert.ToInt32(item);
                enumberEntity.EnumName = item.ToString();
                enumberEntitys.Add(enumberEntity);
            }

            return enumberEntitys;
        }
        #endregion
    }
}
