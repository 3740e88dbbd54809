/*
 * Points a local server installation at the model currently open in the editor by rewriting its
 * App_Data override file, and reads that file back. The override can name either the model file's
 * path or a server URL with credentials; earlier override elements are moved under a notActive
 * element rather than kept at the root. After writing, the code may touch web.config so the web
 * process reloads, and it can also open the local site in a browser. Every path is built by string
 * concatenation with doubled backslashes collapsed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Modlr.Logic;

namespace Eco.Modlr.ModelEditor.Logic
{
    public static class TKCoreStartAndUpdate
    {
        /// <summary>
        /// Reads App_Data\NorviRenServerOverride.xml under the given root and returns what the
        /// running server is pointed at: the path attribute if it exists, otherwise the element's
        /// text, which in server mode is the URL. It returns an empty string when the root is
        /// empty, the file is missing, or the element is absent.
        /// </summary>
        public static string GetCurrentModlrFileInTKCore(string theLocalTurnkeyFileRoot) {
            if (!string.IsNullOrEmpty(theLocalTurnkeyFileRoot))
            {
                // The Replace collapses the double backslash that appears when the root already
                // ends in one, so "C:\TK\" becomes "C:\TK\App_Data\NorviRenServerOverride.xml".
                string theNorviRenServerOverride = (theLocalTurnkeyFileRoot + "\\App_Data\\" + "NorviRenServerOverride.xml").Replace("\\\\", "\\");
                XDocument x = null;
                if (File.Exists(theNorviRenServerOverride))
                {
                    x = XDocument.Load(theNorviRenServerOverride);
                    if (x.Root != null)
                    {
                        XElement mdrOver = x.Root.Element("NorviRenServerOverride");
                        if (mdrOver != null)
                        {
                            var t = mdrOver.Attribute("PrototypeWithNorviRenDesignerInPath");
                            if (t != null&&t.Value!=null) {
                                return t.Value;
                            }
                            // In server mode the path attribute is not written, so the element's
                            // text, the server URL, is returned instead.
                            return mdrOver.Value;
                        }
                    }
                }
            }
            return "";
        }
        
        /// <summary>
        /// Writes a fresh override element for the currently loaded model, then optionally launches
        /// the browser. It returns true once the override file is saved. When startBrowser is set,
        /// the result is reset and reflects only whether a URL was available to open. Any exception
        /// is shown in a message box, and the result stays at whatever value it had reached.
        /// </summary>
        public static bool LocalTurnkeyTryAndUpdateNorviRenOverridefile(bool startBrowser, string theLocalTurnkeyFileRoot,
            bool copyAssetsTKOnStart, string localTurnkeyUrl, bool doNorviRenServerInsteadOfXML,string mdrUrl,string mdrUser,string mdrPWD)
        {
            var result = false;
            // Cleared only when an existing override file is switched to server mode, which skips
            // the web.config touch below.
            var doWeNeedToUpdateOrAddSettingFile = true;
            try
            {
                if (!string.IsNullOrEmpty(theLocalTurnkeyFileRoot))
                {
                    var currentLoadedFile = ModlrLogic.GetLoadedFile();
                    if (!string.IsNullOrEmpty(currentLoadedFile))
                    {
                        var theTurnkeySettings = (theLocalTurnkeyFileRoot + "\\App_Data\\" + "TurnkeySettings.xml").Replace("\\\\", "\\");
                        // The live settings file is seeded from the "NotInEffect" template when it
                        // is missing. File.Copy throws if that template is also absent, which
                        // sends control to the catch.
                        if (!File.Exists(theTurnkeySettings))
                        {
                            var theNoActiveTurnkeySettings =
                                (theLocalTurnkeyFileRoot + "\\App_Data\\" + "TurnkeySettings - NotInEffect.xml")
                                .Replace("\\\\", "\\");
                            File.Copy(theNoActiveTurnkeySettings, theTurnkeySettings);
                        }
                        var theNorviRenServerOverride = (theLocalTurnkeyFileRoot + "\\App_Data\\" + "NorviRenServerOverride.xml").Replace("\\\\", "\\");
                        XDocument x = null;
                        bool makeNewXmlDoc = true;
                        if (File.Exists(theNorviRenServerOverride))
                        {
                            makeNewXmlDoc = false;
                            x = XDocument.Load(theNorviRenServerOverride);
                            if (x.Root != null)
                            {
                                XElement mdrOver = x.Root.Element("NorviRenServerOverride");
                                XElement notActive = x.Root.Element("notActive");
                                if (mdrOver!=null)
                                {
                                    // The previous override is preserved under notActive when that
                                    // element exists, and dropped otherwise. Either way exactly
                                    // one NorviRenServerOverride element remains at the root.
                                    if (notActive != null)
                                    {
                                        mdrOver.Remove();
                                        notActive.Add(mdrOver);
                                    }
                                    else
                                        mdrOver.Remove();
                                    XElement theElement = new XElement("NorviRenServerOverride");
                                    x.Root.Add(theElement);
                                    if (doNorviRenServerInsteadOfXML)
                                    {
                                        theElement.Value = mdrUrl;
                                        theElement.SetAttributeValue("NorviRenServerPWD", mdrPWD);
                                        theElement.SetAttributeValue("NorviRenServerUSER", mdrUser);
                                        doWeNeedToUpdateOrAddSettingFile = false;
                                    }
                                    else
                                    {
                                        // File mode leaves the text empty, so the path attribute
                                        // is what GetCurrentModlrFileInTKCore returns.
                                        theElement.Value = "";
                                        theElement.SetAttributeValue("CopyAssetsTKOnStart", copyAssetsTKOnStart.ToString());
                                        theElement.SetAttributeValue("PrototypeWithNorviRenDesignerInPath", currentLoadedFile);
                                    }
                                }
                                else
                                    makeNewXmlDoc = true;
                            }
                        }
                        // Reached when there is no override file, or when the file has no override
                        // element. A new document is built with an empty notActive element plus
                        // one override element, and null credentials are replaced by empty
                        // strings.
                        if (makeNewXmlDoc)
                        {
                            if (doNorviRenServerInsteadOfXML)
                                x = new XDocument(new XElement("root", new XElement("notActive"), new XElement("NorviRenServerOverride", new XAttribute("NorviRenServerPWD", mdrPWD ?? ""), new XAttribute("NorviRenServerUSER", mdrUser ?? ""), mdrUrl ?? "")));
                            else
                                x = new XDocument(new XElement("root", new XElement("notActive"), new XElement("NorviRenServerOverride", new XAttribute("PrototypeWithNorviRenDesignerInPath", currentLoadedFile), "")));
                        }
                        if (x != null)
                        {
                            x.Save(theNorviRenServerOverride);
                            result = true;
                        }                        
                        // Bumping web.config's write time is what triggers the reload. It is
                        // skipped only in the existing-file server-mode branch, so a newly created
                        // server-mode file still bumps it.
                        if (doWeNeedToUpdateOrAddSettingFile )
                        {
                            //This kicks off a restart of IIS process and reload of model
                            var webconfigFile = (theLocalTurnkeyFileRoot + "\\" + "web.config").Replace("\\\\", "\\");
                            if (File.Exists(webconfigFile))
                                File.SetLastWriteTime(webconfigFile, System.DateTime.Now);
                        }
                    }
                }
                // Calls Save on GA.Singleton before handing the URL to Process.Start.
                if (startBrowser)
                {
                    result = false;
                    if (!string.IsNullOrEmpty(localTurnkeyUrl))
                    {
                        GA.Singleton.Save();
                        Process.Start(localTurnkeyUrl);
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in invoking LocalTurnkey:\r\n" + ex.Message);
            }
            return result;
        }


    }
}
