/*
 * Routes calls to model methods to native code, choosing by the classifier's name and then the
 * method's name. It returns true when the call was handled, with the value in the out result.
 * SysDoc conversions run an external LibreOffice process over temporary files and write the
 * converted document back onto the object. SysGraphAPI and SysGraphAPIResultRow calls are passed
 * to GraphAPISupport, block on each task with .Result and mostly wrap the value as a constant.
 * Failures in the SysGraphAPI branch are stored on a new SysGraphAPIError object when the model
 * has that class. A small helper reads a JSON error's code to tell whether a new access token
 * should be fetched before retrying.
 */
using System;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.Handles;
using System.Diagnostics;
using Eco.UmlRt;
using System.Text.Json;

namespace NorviRen.Net.Http
{
    /// <summary>
    /// Holds the JSON element of an error response so a caller can decide whether a token refresh
    /// and retry is worth doing.
    /// </summary>
    public class InfoToDecernIfWeNeedNewAccessToken
    {
        public JsonElement JsonElementFromError { get; set; }
        /// <summary>
        /// Returns true only when the element is an object whose "code" property equals
        /// "InvalidAuthenticationToken". For example, {"code":"InvalidAuthenticationToken"} gives
        /// true, while {"code":"itemNotFound"}, an object without "code", or any array or string
        /// gives false.
        /// </summary>
        public bool WeShouldGetNewAccessTokenAndTryAgain()
        {
            // The ValueKind check comes first because TryGetProperty throws on non-object
            // elements, and an unset property holds a default element of kind Undefined.
            if (JsonElementFromError.ValueKind==JsonValueKind.Object)
            {
                JsonElement jsonElement;
                if (JsonElementFromError.TryGetProperty("code", out jsonElement))
                    return jsonElement.GetString() == "InvalidAuthenticationToken";
                }
            return false;
        }
    }
    #region PatternBasedMethodsPrio1
    /// <summary>
    /// Static dispatcher for model operations that are carried out in code rather than in the
    /// model.
    /// </summary>
    public class PatternBasedMethodsPrio1
    {
        /// <summary>
        /// Reads positional arguments from variableList by index, so each branch relies on the
        /// model method declaring its parameters in that order. A false return with a null result
        /// means no branch handled the call, including the SysDoc or SysGraphAPI cases where the
        /// method name matched nothing.
        /// </summary>
        public static bool CheckAndHandleSupportedImports(DefaultEcoSpace es, HttpClient httpClient,IClassifier classifier, IObject theobject, IMethod method, IModifiableVariableList variableList, out IElement result, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            result = null;
            // SysDoc conversions return true once result is set, so the caller sees them as
            // handled.
            if (classifier.Name == "SysDoc")
            {
                if (method.Name == "ConvertToMSOfficeWithLibreOffice")
                {
                    HandleLibreOfficeConv(es, theobject, false, out result);
                    return true;
                }
                else if (method.Name == "ConvertToPDFWithLibreOffice")
                {
                    HandleLibreOfficeConv(es, theobject, true, out result);
                    return true;
                }
            }
            else if (classifier.Name == "SysGraphAPI")
            {
                // The catch covers only this SysGraphAPI branch; exceptions from the
                // SysGraphAPIResultRow branch below propagate to the caller.
                try
                {
                    if (method.Name == "GetDecodedAccessToken")
                    {
                        string z;
                        string tag;
                        // The helper outputs two decoded tokens; this branch returns the first and
                        // ignores the second, and the branch below does the reverse.
                        GraphAPISupport.GetDecodedAccessAndRefreshTokenOnClient(theobject, out z, out tag);
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(z);
                        return true;
                    }
                    if (method.Name == "GetDecodedRefreshToken")
                    {
                        string tag;
                        string z;
                        GraphAPISupport.GetDecodedAccessAndRefreshTokenOnClient(theobject, out tag, out z);
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(z);
                        return true;
                    }
                    if (method.Name == "GetUsersFromGroupId")
                    {
                        var gid = variableList[0].Element.GetValue<string>();
                        // .Result blocks until the task finishes, and a faulted task rethrows here
                        // wrapped in an AggregateException that the catch below receives.
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.GetUsersFromGroup(httpClient,theobject, gid, infoToDecernIfWeNeedNewAccessToken).Result);
                        return true;
                    }
                    if (method.Name == "GetGroupsFromPrincipalUser")
                    {
                        var gid = variableList[0].Element.GetValue<string>();
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.GetGroups(httpClient,theobject, gid, infoToDecernIfWeNeedNewAccessToken).Result);
                        return true;
                    }
                    if (method.Name == "GetUsers")
                    {
                        var att = variableList[0].Element.GetValue<string>();
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.GetUsers(httpClient,theobject, att, infoToDecernIfWeNeedNewAccessToken).Result);
                        return true;
                    }
                    if (method.Name == "Search")
                    {
                        var att = variableList[0].Element.GetValue<string>();
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.Search(httpClient,theobject, att, true, infoToDecernIfWeNeedNewAccessToken).Result);
                        return true;
                    }
                    if (method.Name == "LookUpFromUrl")
                    {
                        var att = variableList[0].Element.GetValue<string>();
                        // The returned value is used as the element directly, without
                        // CreateConstant, unlike most other branches.
                        result = GraphAPISupport.LookUpFromUrl(httpClient,theobject, att, infoToDecernIfWeNeedNewAccessToken).Result;
                        return true;
                    }
                    if (method.Name == "LookUpLocationFromDriveIdAndId")
                    {
                        var att = variableList[0].Element.GetValue<string>();
                        var att2 = variableList[1].Element.GetValue<string>();
                        result = GraphAPISupport.LookUpLocationFromDriveIdAndId(httpClient,theobject, att, att2, infoToDecernIfWeNeedNewAccessToken).Result;
                        return true;
                    }
                    if (method.Name == "UploadToFolderWithDriveIdAndId")
                    {
                        var pDriveId = variableList[0].Element.GetValue<string>();
                        var pParentFolderId = variableList[1].Element.GetValue<string>();
                        var pFilename = variableList[2].Element.GetValue<string>();
                        // The fourth argument is read as a byte array and holds the file content
                        // to upload.
                        var content = variableList[3].Element.GetValue<byte[]>();
                        result = GraphAPISupport.UploadToFolderWithDriveIdAndId(httpClient,theobject, pDriveId, pParentFolderId, pFilename, content).Result;
                        return true;
                    }
                    if (method.Name == "UpdateContentDriveIdAndId")
                    {
                        var pDriveId = variableList[0].Element.GetValue<string>();
                        var pId = variableList[1].Element.GetValue<string>();
                        var content = variableList[2].Element.GetValue<byte[]>();
                        result = GraphAPISupport.UpdateContentDriveIdAndId(httpClient,theobject, pDriveId, pId, content).Result;
                        return true;
                    }
                    if (method.Name == "CreateFolderInFolderWithDriveIdAndId")
                    {
                        var pDriveId = variableList[0].Element.GetValue<string>();
                        var pParentFolderId = variableList[1].Element.GetValue<string>();
                        var pNewFolderName = variableList[2].Element.GetValue<string>();
                        result = GraphAPISupport.CreateFolderInFolderWithDriveIdAndId(httpClient,theobject, pDriveId, pParentFolderId, pNewFolderName).Result;
                        return true;
                    }
                    if (method.Name == "LookUpFromDriveIdAndIdAndVersion")
                    {
                        var att = variableList[0].Element.GetValue<string>();
                        var att2 = variableList[1].Element.GetValue<string>();
                        var att3 = variableList[2].Element.GetValue<string>();
                        result = GraphAPISupport.LookUpFromDriveIdAndIdAndVersion(httpClient, theobject, att, att2,att3, infoToDecernIfWeNeedNewAccessToken).Result;
                        return true;
                    }
                    if (method.Name == "DriveDriveItemToThumbnailUrl")
                    {
                        var pDriveId = variableList[0].Element.GetValue<string>();
                        var pDriveItemId = variableList[1].Element.GetValue<string>();
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.DriveDriveItemToThumbnailUrl(httpClient,theobject, pDriveId, pDriveItemId, infoToDecernIfWeNeedNewAccessToken).Result);
                        return true;
                    }
                    if (method.Name == "DriveDriveItemToThumbnailData")
                    {
                        var pDriveId = variableList[0].Element.GetValue<string>();
                        var pDriveItemId = variableList[1].Element.GetValue<string>();
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.DriveDriveItemToThumbnailData(httpClient,theobject, pDriveId, pDriveItemId).Result);
                        return true;
                    }
                    if (method.Name == "GetContentFromDriveIdAndIdAndVersion")
                    {
                        var pDriveId = variableList[0].Element.GetValue<string>();
                        var pDriveItemId = variableList[1].Element.GetValue<string>();
                        var pVersion = variableList[2].Element.GetValue<string>();
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.GetContentFromDriveIdAndIdAndVersion(httpClient,theobject, pDriveId, pDriveItemId,pVersion).Result);
                        return true;
                    }
                    if (method.Name == "AdHocGetQuery")
                    {
                        var pQuery = variableList[0].Element.GetValue<string>();
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.AdHocGetQuery(httpClient, theobject, pQuery, infoToDecernIfWeNeedNewAccessToken).Result);
                        return true;
                    }

                }
                catch(Exception ex)
                {
                    // If the error object is created, the call counts as unhandled: control
                    // reaches return false with result still null. If the model lacks the error
                    // class, the helper throws instead.
                    HandleSysGraphAPIError(theobject,method, variableList, ex);
                }
            }
            else if (classifier.Name == "SysGraphAPIResultRow")
            {
                if (method.Name == "NavigateDownInFolder")
                {
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.NavigateDownInFolder(httpClient,theobject, infoToDecernIfWeNeedNewAccessToken).Result);
                    return true;
                }
                if (method.Name == "NavigateUpToParentFolder")
                {
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.NavigateUpToParentFolder(httpClient,theobject, infoToDecernIfWeNeedNewAccessToken).Result);
                    return true;
                }
                if (method.Name == "PatchField")
                {
                    var vFieldName = variableList[0].Element.GetValue<string>();
                    var vValue = variableList[1].Element.GetValue<string>();
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.PatchField(httpClient,theobject, vFieldName, vValue, infoToDecernIfWeNeedNewAccessToken).Result);
                    return true;
                }
                if (method.Name == "GetPermissionsAsJson")
                {
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.GetPermissionsAsJson(httpClient, theobject, infoToDecernIfWeNeedNewAccessToken).Result);
                    return true;
                }
                if (method.Name == "SendInvite")
                {
                    var pToUserMailAddress = variableList[0].Element.GetValue<string>();
                    var pMessage = variableList[1].Element.GetValue<string>();
                    var pRequireSignIn = variableList[2].Element.GetValue<bool>();
                    result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(GraphAPISupport.SendInvite(httpClient, theobject,pToUserMailAddress,pMessage,pRequireSignIn, infoToDecernIfWeNeedNewAccessToken).Result);
                    return true;
                }
            }
            return false;
        }
        private static void HandleSysGraphAPIError(IObject theobject, IMethod method, IModifiableVariableList variableList, Exception ex)
        {
            // Only records the failure as an object when the model defines a classifier named
            // SysGraphAPIError.
            var theSysGraphAPIErrorClass = theobject.UmlClass.TypeSystem.GetClassifierByName("SysGraphAPIError");
            if (theSysGraphAPIErrorClass != null)
            {
                var errorobj = EcoServiceHelper.GetObjectFactoryService(theobject).CreateNewObject("SysGraphAPIError");
                errorobj.Properties["SysGraphAPI"].Assign(theobject);
                errorobj.Properties["Method"].SetValue(method.Name);
                errorobj.Properties["Exception"].SetValue(ex.Message);
                // Arguments are joined with a trailing separator, and null elements are skipped.
                // For example, "drive1" and "item7" give "drive1, item7, ".
                var args = "";
                foreach (IExternalVariable y in variableList)
                {
                    if (y.Element!=null)
                       args+=y.Element.GetValue<string>()+", ";
                }
                errorobj.Properties["Arguments"].SetValue(args);
            }
            else
            {
                // The original exception is kept as the inner exception, so its details survive
                // the rethrow.
                throw new Exception("Exception in SysGraphAPI - to catch better follow patterna and implement SysGraphAPIError."+method.Name, ex);
            }
        }

        /// <summary>
        /// Converts the object's DocData bytes, named by DocName, through LibreOffice. On success
        /// it replaces DocName and DocData with the converted result and returns the new bytes; on
        /// failure it returns an empty byte array.
        /// </summary>
        private static void HandleLibreOfficeConv(DefaultEcoSpace es, IObject theobject, bool toPDF, out IElement result)
        {
            var docobjdata = theobject.Properties["DocData"].AsObject as byte[];
            var docobjname = theobject.Properties["DocName"].AsObject as string;
            // Default install path, used unless the settings object has a non-null
            // LibreOfficeInstallPathAndExe value.
            var pathToLibreOfficeExe = "C:\\Program Files\\LibreOffice\\program\\soffice.exe";
            var so = es.GetTheSysNorviRenMiscSettingsObject();
            if (so != null && so.Properties["LibreOfficeInstallPathAndExe"] != null && so.Properties["LibreOfficeInstallPathAndExe"].AsObject != null)
                pathToLibreOfficeExe = so.Properties["LibreOfficeInstallPathAndExe"].AsObject.ToString();
            // The target is pdf except in the non-PDF mode for .odt, which becomes docx, and .ods,
            // which becomes xlsx. Matching is case-insensitive, so "Budget.ODS" gives xlsx, while
            // "letter.doc" in that mode still gives pdf.
            var toformat = "pdf";
            var isAlreadyPDF = docobjname.ToLower().EndsWith(".pdf");
            if(!toPDF)
            {
                if (docobjname.ToLower().EndsWith(".odt"))
                    toformat = "docx";
                else if (docobjname.ToLower().EndsWith(".ods"))
                    toformat = "xlsx";
            }
            // A name ending in .pdf returns the stored bytes unchanged in both modes and leaves
            // DocName as it is.
            if (isAlreadyPDF)
            {
                theobject.Properties["ConversionLog"].AsObject = "PDF already skipping";
                result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(docobjdata);
                return;
            }

            // GetExtension includes the leading dot, for example ".odt", so appending it yields a
            // valid file name.
            var docobjext = System.IO.Path.GetExtension(docobjname);
            // Only the final extension is changed; for example "a.odt.odt" becomes "a.odt.docx",
            // and a name without an extension gets the new one appended.
            var expectedname = System.IO.Path.ChangeExtension(docobjname, "."+toformat);
            // GetTempFileName creates an empty unique file such as "tmpAB12.tmp". The input is
            // then written to "tmpAB12.tmp.odt", and the converter's output is expected at
            // "tmpAB12.tmp.pdf" in the same directory.
            var tempFile = System.IO.Path.GetTempFileName();
            var docfilepath = tempFile + docobjext;
            var resultfilepathanme = tempFile + "." + toformat;
            System.IO.File.WriteAllBytes(docfilepath, docobjdata);
            var dir = System.IO.Path.GetDirectoryName(docfilepath);
            // Runs headless without restore or first-start prompts, writes into the temp
            // directory, and quotes the paths so that spaces in them survive.
            var processArguments = "--norestore --nologo --nofirststartwizard --headless --convert-to "+toformat+" --outdir \"" + dir + "\" \"" + docfilepath + "\"";

            ProcessStartInfo procStartInfo =   new ProcessStartInfo(pathToLibreOfficeExe);
            procStartInfo.Arguments = processArguments;
            procStartInfo.RedirectStandardOutput = true;
            // UseShellExecute must be false for RedirectStandardOutput to work.
            procStartInfo.UseShellExecute = false;
            var sbBuff = new StringBuilder();
            try
            {
                using (var proc = new Process())
                {
                    proc.StartInfo =procStartInfo;
                    var t0 = DateTime.Now;
                    proc.Start();
                    // Standard output is drained before WaitForExit so the child cannot stall on a
                    // full pipe while this thread waits.
                    while (!proc.StandardOutput.EndOfStream)
                    {
                        var s = proc.StandardOutput.ReadLine();
                        Debug.WriteLine(s);
                        sbBuff.AppendLine(s);
                    }
                    proc.WaitForExit();
                    // Success is judged only by whether the expected output file exists; the
                    // process exit code is not checked.
                    if (System.IO.File.Exists(resultfilepathanme))
                    {
                        Debug.WriteLine((DateTime.Now - t0).TotalSeconds.ToString());
                        var z = "Convsecs:" + (DateTime.Now - t0).TotalSeconds.ToString();
                        Debug.WriteLine(z);
                        sbBuff.AppendLine(z);
                        var pdfdata = System.IO.File.ReadAllBytes(resultfilepathanme);
                        // Writing back the new name and bytes means that after a PDF conversion,
                        // "a.odt" becomes "a.pdf" and a later call takes the already-PDF path.
                        theobject.Properties["DocName"].AsObject = expectedname;
                        theobject.Properties["DocData"].AsObject = pdfdata;
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(pdfdata);
                    }
                    else
                    {
                        var z = "Expected " + resultfilepathanme + " but not found";
                        Debug.WriteLine(z);
                        sbBuff.AppendLine(z);
                        // When no output file appears, DocName and DocData stay unchanged, the
                        // caller gets empty bytes, and the log below records the missing path.
                        result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(new byte[0]);
                    }
                    // Also reached when no output appears, but skipped if an exception is thrown
                    // earlier in the try block, in which case only InfoOnFailed is set.
                    theobject.Properties["ConversionLog"].AsObject = sbBuff.ToString();
                }
            }
            catch(Exception ex)
            {
                // Start failures, such as a wrong executable path, end up here, and only the
                // exception message is stored.
                theobject.Properties["InfoOnFailed"].AsObject = ex.Message;
                result = EcoServiceHelper.GetVariableFactoryService(theobject.ServiceProvider).CreateConstant(new byte[0]);
            }
            finally
            {
                // Removes the input copy, the converted file and the placeholder from
                // GetTempFileName, whether the conversion succeeded or not.
                if (System.IO.File.Exists(docfilepath))
                    System.IO.File.Delete(docfilepath);
                if (System.IO.File.Exists(resultfilepathanme))
                    System.IO.File.Delete(resultfilepathanme);
                if (System.IO.File.Exists(tempFile))
                    System.IO.File.Delete(tempFile);
            }
        }

    }
    #endregion PatternBasedMethodsPrio1
}
