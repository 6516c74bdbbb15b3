/*
 * Looks up a form configuration by code or id, treats its URI as a picture code, loads the
 * matching picture with its files and their image records, and returns the first file's image. Any
 * step that finds nothing makes the action return null.
 */
using System.Linq;
using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.Core;
using NORNEZA.BaseData.Domain.ApiModel;
using NORNEZA.Utility;
using NORNEZA.BaseData.Domain.Entities.BD;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApi.Controllers.Api.Table
{
    /// <summary>
    /// 图片渲染需要用到的方法
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Route("api/PF/PagePicture")]
    [RootOrg]
    public class PagePictureController : AuthorizeApiController<T_PF_FORM>
    {
        /// <summary>
        /// 获取 与表格对应的图片分页信息
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpPost, Microsoft.AspNetCore.Mvc.Route("GetPicturePageConfigInfo")]
        public JsonActionResult<T_PF_IMG_FILE> GetPicturePageConfigInfo([FromBody] KeywordFilter filter)
        {
            return SafeExecute(() =>
            {
                string imgCode;
                T_PF_IMG_FILE result = new T_PF_IMG_FILE();
                var formCode = filter.Keyword;
                var formId = filter.Parameter1;
                // Sets OnlySuperOrg on the filter before GetOrgId is read for the form lookups
                // below.
                filter.OrgType = FilterOrgTypeEnum.OnlySuperOrg;
                //表单的URI属性，用于获取图片
                var formConfig = null as T_PF_FORM;
                // Keyword takes priority over Parameter1, so when both are set only the code is
                // used. When neither is set, the action returns null at once.
                if(!string.IsNullOrEmpty(formCode))
                    formConfig = GetEntityByRedis<T_PF_FORM>(formCode, filter.GetOrgId());
                else if (!string.IsNullOrEmpty(formId))
                    formConfig = GetEntityByRedis<T_PF_FORM>(formId, filter.GetOrgId());
                else
                    return null;

                if (formConfig == null)
                    return null;
                // The form's URI is matched against T_BD_PICTURE.CODE in the next query.
                imgCode = formConfig.URI;
                
                //获取图片数据 根据T_PF_FORM的URI
                var image = GetEntity<T_BD_PICTURE>(i => i.CODE == imgCode, new string[] { nameof(T_BD_PICTURE.Nav_PictureFiles), nameof(T_BD_PICTURE.Nav_PictureFiles) + "." + nameof(T_BD_PICTURE_FILE.Nav_ImgFile) });
                // The include paths load Nav_PictureFiles and each file's Nav_ImgFile, so the
                // image record is available below. If no picture has the code, the result is null.
                if(image == null)
                    return null;
                var picFiles = image.Nav_PictureFiles;   // 获取PicFiles
                // A null or empty file list yields null through the null-conditionals. When there
                // are several files, only the first one returned counts.
                result = picFiles?.FirstOrDefault()?.Nav_ImgFile;
                return result;
            });
        }
    }
}
