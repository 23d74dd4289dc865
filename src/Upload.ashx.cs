/*
 * Receives a CKEditor file upload and rejects extensions outside the allowed list. Accepted files
 * are saved under the configured folder with a timestamp added to the name. The handler answers
 * with a script that calls the editor's callback with either the file's public URL or an error
 * text.
 */
using System;
using System.Linq;
using System.Web;
using System.Configuration;
using System.IO;

namespace TouchBaseWebSite
{
    public class Upload : IHttpHandler
    {
        // Images and documents only: the folder is served, and a page or script stored there would run.
        static readonly string[] AllowedExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".pdf", ".txt", ".doc", ".docx", ".xls", ".xlsx" };

        public void ProcessRequest(HttpContext context)
        {
            HttpPostedFile file = context.Request.Files["upload"];
            string CKEditorFuncNum = context.Request["CKEditorFuncNum"];
            string documentName = Path.GetFileName(file.FileName);
            string extension = Path.GetExtension(documentName);
            // The comparison is lower-cased, so ".JPG" passes. A name with no extension yields ""
            // and is rejected, which guarantees the dot that LastIndexOf needs below.
            if (!AllowedExtensions.Contains(extension.ToLowerInvariant()))
            {
                context.Response.Write("<script>window.parent.CKEDITOR.tools.callFunction(" + HttpUtility.JavaScriptStringEncode(CKEditorFuncNum, true) + ", \"\", \"This file type cannot be uploaded.\");</script>");
                return;
            }
            documentName = documentName.Replace(" ", "_");
            documentName = documentName.Substring(0, documentName.LastIndexOf("."));
            // Adds a 12-hour stamp with AM/PM, so "my photo.png" becomes "my_photo" plus the stamp
            // plus ".png"; uploads with the same name within one second get the same final name.
            documentName += DateTime.Now.ToString("ddMMyyyyhhmmsstt");
            String FinalDocumentName = documentName + extension;
            String pathToCheck = ConfigurationManager.AppSettings["imgPathSave"] + "Documents\\EntityInfo";

            if (!Directory.Exists(pathToCheck))
            {
                Directory.CreateDirectory(pathToCheck);
            }
            file.SaveAs(pathToCheck + "\\" + FinalDocumentName);
            string url = ConfigurationManager.AppSettings["imgPath"].ToString() + "Documents/EntityInfo/" + FinalDocumentName;
            context.Response.Write("<script>window.parent.CKEDITOR.tools.callFunction(" + HttpUtility.JavaScriptStringEncode(CKEditorFuncNum, true) + ", " + HttpUtility.JavaScriptStringEncode(url, true) + ");</script>");
            context.Response.End();
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
