/*
 * Accepts uploaded import files as multipart form data, saves each one under a tempImportFiles
 * folder in the application base directory, and gives the saved path to IFMImportService to build
 * an ImportDataModel. GetImportData and ImportAndUpdate share the private Import routine and
 * differ only in the isUpdate flag. DownLoadFile sends a dynamic config to the same service. Every
 * public action runs inside SafeExecute, and the service is fetched from ServiceLocator on each
 * call.
 */
using System;
using System.IO;
using NORNEZA.Infrastructure.Api;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.IServices.FM;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 文件控制器
    /// </summary>
    [Route("api/PF/Import")]
    public class ImportController : NORNEZAApiController<T_PF_FILE>
    {
        /// <summary>
        /// 获取导入的数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("GetImportData")]
        public JsonActionResult<ImportDataModel> GetImportData()
        {
            return SafeExecute(() =>
            {
               // isUpdate false; if OrgId is missing, the result is a null model rather than an
               // error.
               return Import(false);
            });
        }

        /// <summary>
        /// 导出附件
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("DownLoadFile")]
        public JsonActionResult<dynamic> DownLoadFile([FromBody]dynamic config)
        {
            return SafeExecute(() =>
            {
                IFMImportService service = ServiceLocator.Instance.GetService<IFMImportService>();
                // config goes through untouched, so its fields and the returned value depend
                // entirely on the service.
                var result = service.DownLoadFile(config);
                return result;
            });
        }


        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="isUpdate">isUpdate为true时覆盖已有数据</param>
        /// <returns></returns>
        private ImportDataModel Import(bool isUpdate)
        {
            var request = this.HttpContext.Request;
            string orgId = request.Form["OrgId"];
            string importConfigCode = request.Form["ImportConfigCode"];
            var delFlag = false;
            // delFlag is optional, but when present it must parse as true or false, otherwise
            // bool.Parse throws and the exception leaves Import.
            if (!string.IsNullOrEmpty(request.Form["delFlag"]))
            {
                delFlag = bool.Parse(request.Form["delFlag"]);
            }
            Guid? btnorgId = null; ;
            // With no OrgId, the method returns null before any file is read, and a value that is
            // not a GUID makes the Guid constructor throw.
            if (!string.IsNullOrEmpty(orgId))
                btnorgId = new Guid(orgId);
            else
                return null;
            // Each file overwrites list, so only the last file's result is returned, and with no
            // files it stays null.
            ImportDataModel list = null;
            IFMImportService service = ServiceLocator.Instance.GetService<IFMImportService>();
            foreach (var file in request.Form.Files)
            {
                var basePath = Path.Combine(AppContext.BaseDirectory, "tempImportFiles");
                if (!Directory.Exists(basePath)) Directory.CreateDirectory(basePath);
                // hh is a 12-hour clock, so an upload of data.xlsx at 14:05:09 ends in
                // 02_05_09_data.xlsx. Path.GetFileName drops any folder part of the client name,
                // and CreateNew throws if two uploads produce the same name within one second.
                string filePath = Path.Combine(basePath, DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss") + "_" + Path.GetFileName(file.FileName));
                using (Stream stream = file.OpenReadStream())
                using (FileStream fs = new FileStream(filePath, FileMode.CreateNew))
                {
                    stream.CopyTo(fs);
                    // The stream is flushed and closed before the service opens the path, so it
                    // reads the complete file.
                    fs.Flush();
                    fs.Close();
                }
                // Value cannot be null here, because the null OrgId case has already returned.
                list = service.GetImortData(btnorgId.Value, importConfigCode, filePath, isUpdate, delFlag);
                try
                {
                    // A failed delete is ignored, and if GetImortData throws, this line is never
                    // reached, so the file stays in tempImportFiles.
                    System.IO.File.Delete(filePath);
                }
                catch
                {
                }
            }
            return list;
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        [Route("ImportAndUpdate")]
        public JsonActionResult<ImportDataModel> ImportAndUpdate()
        {
            return SafeExecute(() =>
            {
                // isUpdate true makes the service overwrite existing data instead of only reading
                // it.
                return Import(true);
            });
        }

        /// <summary>
        /// 导入测试
        /// </summary>
        /// <param name="files">上传的表单</param>
        /// <returns></returns>
        [HttpPost]
        [Route("ImportUpdateTest")]
        public JsonActionResult<bool> ImportUpdateTest(Microsoft.AspNetCore.Http.IFormCollection files)
        {
            return SafeExecute(() =>
            {
                var request = this.HttpContext.Request;
                string orgId = request.Form["OrgId"];

                string filePath = string.Empty;
                foreach (var file in request.Form.Files)
                {
                    var basePath = Path.Combine(AppContext.BaseDirectory, "tempImportFiles");
                    if (!Directory.Exists(basePath)) Directory.CreateDirectory(basePath);
                    // Uses the same timestamped naming, so the same CreateNew collision rule
                    // applies.
                    filePath = Path.Combine(basePath, DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss") + "_" + Path.GetFileName(file.FileName));
                    using (Stream stream = file.OpenReadStream())
                    using (FileStream fs = new FileStream(filePath, FileMode.CreateNew))
                    {
                        stream.CopyTo(fs);
                        fs.Flush();
                        fs.Close();
                    }

                }
                // Returns true whenever every save finishes without an exception, even when no
                // file was sent.
                return true;
            });
        }

    }
}
