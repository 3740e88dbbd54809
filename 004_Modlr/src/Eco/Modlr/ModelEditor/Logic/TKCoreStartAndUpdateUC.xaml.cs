/*
 * WPF control code for downloading, unpacking, configuring and launching a local web server
 * process that runs the model being edited. A version check compares a local version file with a
 * remote one. The zip is then downloaded and extracted on a background task, with progress
 * marshalled back to the UI through the Dispatcher. Before starting the executable, Start writes
 * the override file through TKCoreStartAndUpdate, and UpdateRunningFileInfo then shows whether the
 * running server targets the current model. The process handle is kept in a static field so any
 * instance can stop a previous server. Text box edits are saved to app-wide settings while the
 * control is visible.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Eco.Runtime.Zip;
using Modlr.Logic;
using ZipFile = Eco.Runtime.Zip.ZipFile;

namespace Eco.Modlr.ModelEditor.Logic {
    public partial class TKCoreStartAndUpdateUC
    {
        /// <summary>
        /// Guards RefreshTurnkeyInstallation so only one download-and-unzip runs at a time. It is
        /// reset on each success and failure path, including from the background task.
        /// </summary>
        bool _currentlyDownloading;
        /// <summary>
        /// Static, so a server started from one instance can be stopped from another. When it is
        /// null, TryAndStopARunningServer looks the process up by name instead.
        /// </summary>
        private static Process _netCoreProcess;
        /// <summary>
        /// Records the port passed to the most recent successful launch.
        /// </summary>
        private static string _netCoreProcessPortUsedLast;

        public TKCoreStartAndUpdateUC()
        {
            InitializeComponent();
            AutoOpenBrowser = true;
            tbLocalTurnkeyFileRoot.Text = ModlrSettings.GetSetting("LocalTurnkeyFileRoot").Replace("\\\\", "\\");
            tbLocalTurnkeyUrl.Text = ModlrSettings.GetSetting("LocalTurnkeyUrl");
            tbLocalTurnkeyPort.Text = ModlrSettings.GetSetting("LocalTurnkeyPort");
            // The box is checked unless the stored setting is exactly "False", so a missing or
            // empty setting counts as checked.
            cbCopyAssetsTKOnStart.IsChecked = ModlrSettings.GetSetting("CopyAssetsTKOnStart") != "False";
            this.IsVisibleChanged += TKCoreStartAndUpdateUC_IsVisibleChanged;
        }

        void TKCoreStartAndUpdateUC_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateRunningFileInfo();
        }

        /// <summary>
        /// Combo index 1 means server mode, which returns the server URL. Any other index returns
        /// the loaded model file path. The out flag tells callers which of the two they got.
        /// </summary>
        public string GetFileOrUrlToRunningSystem(out bool isNorviRenServerUrlNotXmlFilePath)
        {
            var isNorviRenServerUrl = cbForData.SelectedIndex == 1;
            if (isNorviRenServerUrl)
            {
                isNorviRenServerUrlNotXmlFilePath = true;
                return ModlrLogic.GetBorPredServer();
            }
            isNorviRenServerUrlNotXmlFilePath = false;
            return ModlrLogic.GetLoadedFile();
        }

        /// <summary>
        /// Compares what the override file points at with what the editor would use now. A mismatch
        /// turns the label pink and the start button yellow. tbCurrentDataSource is updated only
        /// when the two match.
        /// </summary>
        void UpdateRunningFileInfo() {
            var runningFile = TKCoreStartAndUpdate.GetCurrentModlrFileInTKCore(tbLocalTurnkeyFileRoot.Text);
            var currentFile = GetFileOrUrlToRunningSystem(out bool isNorviRenServerUrl);
            if (runningFile != currentFile) {
                tbRunningFileInfo.Text = Path.GetFileName(runningFile) + " you must restart to get THIS model running";
                tbRunningFileInfo.Background= new SolidColorBrush(Colors.Pink);
                btnStartIISExpress.Background=new SolidColorBrush(Colors.Yellow);
            }else {
                if (isNorviRenServerUrl)
                    tbRunningFileInfo.Text = runningFile+" NorviRenServer";
                else tbRunningFileInfo.Text= Path.GetFileName(runningFile)+ " THIS model is the target";
                tbRunningFileInfo.Background = new SolidColorBrush(Colors.LightGreen);
                btnStartIISExpress.Background = null;
                tbCurrentDataSource.Text = runningFile;
            }
        }

        public bool AutoOpenBrowser { get; internal set; }

        async void btnCheckNorviRenTurnkey_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            await DownloadNewTKCoreAsync(true);
        }

        /// <summary>
        /// Decides whether to fetch the latest server build. With no local version file it
        /// downloads without asking. When forced, as from the button, it asks before replacing an
        /// existing install. When not forced, a local build under five days old is kept and an
        /// older one is replaced silently.
        /// </summary>
        async Task  DownloadNewTKCoreAsync(bool downloadEvenIfItsFairlyFresh)
        {
            if (_currentlyDownloading)
                return;

            // Stops any running server first, before the version check.
            TryAndStopARunningServer();

            string exitsingVersion = "None";
            var wc = new HttpClient();
            wc.Timeout = TimeSpan.FromSeconds(30);
            lblProgress.Text = "Download";
            var path = GetLocalTurnkeyInstallation();
            var versionfile = path + "\\NorviRenTurnkeyOnCoreVersion.xml";
            if (File.Exists(versionfile))
            {
                exitsingVersion = XDocument.Load(versionfile).Root.Element("date").Value;

            }
            try
            {
                var result = await wc.GetStringAsync(new Uri("https://downloads.example/PublicDownloads/TurnkeyOnCoreVersion.xml"));
                var freshbuild = "";
                var latestBuild = XDocument.Parse(result).Root.Element("date").Value;
                // The remote version file's date text selects the zip name, so the download URL
                // depends on the exact text of that element.
                freshbuild = "https://downloads.example/PublicDownloads/TurnkeyCore_" + latestBuild + ".zip";
                var actuallydownload = true;
                var askThenDownload = exitsingVersion != "None";
                if (askThenDownload&&!downloadEvenIfItsFairlyFresh)
                {
                    // An 8-character value is taken as yyyyMMdd and dashed into yyyy-MM-dd so
                    // DateTime.TryParse can read it. If parsing fails, askThenDownload stays true
                    // and the user is prompted.
                    if (exitsingVersion.Length ==8)
                        exitsingVersion = exitsingVersion.Substring(0, 4) + "-" + exitsingVersion.Substring(4, 2) + "-" + exitsingVersion.Substring(6, 2);
                    DateTime dt;
                    if (DateTime.TryParse(exitsingVersion, out dt))
                    {
                        // For example, a build 3 days old skips the download, while one 7 days old
                        // clears askThenDownload and downloads without a prompt.
                        if ((DateTime.Today - dt).TotalDays < 5)
                        {
                            actuallydownload = false;
                            lblProgress.Text = "";
                        }
                        else askThenDownload = false;
                    }
                }
                if (actuallydownload)
                {
                    
                    if (askThenDownload) {
                        if (MessageBox.Show("You have version " + exitsingVersion + " do you want to install the latest available " + latestBuild + "?",
                                "Download", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            RefreshTurnkeyInstallation(freshbuild);
                        else lblProgress.Text = "";
                    }
                    else RefreshTurnkeyInstallation(freshbuild);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                lblProgress.Text = "";
                _currentlyDownloading= false;
            }
        }

        /// <summary>
        /// Falls back to the first process named StreaminAppCoreWebApp when none is tracked. Errors
        /// from Kill are swallowed, and the reference is cleared only when Kill succeeds.
        /// </summary>
        void TryAndStopARunningServer()
        {
            if (_netCoreProcess == null)
            {
                var p = Process.GetProcessesByName("StreaminAppCoreWebApp");
                if (p.Length > 0)
                    _netCoreProcess = p[0];
            }

            if (_netCoreProcess != null)
            {
                try
                {
                    _netCoreProcess.Kill();
                    _netCoreProcess = null;                    
                }catch {}
            }

        }

        /// <summary>
        /// Sets the busy flag, then returns right away while the download and extraction run on a
        /// background task. Callers therefore continue before the files are in place.
        /// </summary>
        void RefreshTurnkeyInstallation(string freshbuild)
        {
            if (_currentlyDownloading) return;
            _currentlyDownloading= true;
            btnCheckNorviRenTurnkey.Background = new SolidColorBrush(Colors.LightYellow);

            //Download the stream
            var path = GetLocalTurnkeyInstallation();
            // Setting the root box also persists it through the TextChanged handler, if the
            // control is visible.
            tbLocalTurnkeyFileRoot.Text = path;
               
            Task.Factory.StartNew(() => {
                var client = new HttpClient();
                client.Timeout = TimeSpan.FromSeconds(30);
                // GetTempFileName creates an empty temp file; the zip is written to that name with
                // ".zip" appended.
                var zippath = Path.GetTempFileName()+".zip";
                var ps = new HttpClientDownloadWithProgress(client, freshbuild, zippath);
                ps.ProgressChanged += (totalFileSize, totalBytesDownloaded, progressPercentage) => {
                    Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(() => {
                        lblProgress.Text = @"Download "+progressPercentage+"%";
                    }));
                };
                try
                {
                    // The worker thread blocks here until the download completes. A failure
                    // surfaces as an exception, which shows an error, clears the busy flag and
                    // ends the task.
                    Task.WaitAll(ps.StartDownload());
                }
                catch (Exception ex)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() =>
                    {
                        btnCheckNorviRenTurnkey.Background = new SolidColorBrush(Colors.Pink);
                        lblProgress.Text = "";
                        MessageBox.Show("Download failed: " + ex.GetBaseException().Message);
                    }));
                    _currentlyDownloading = false;
                    return;
                }

                bool notdone = true;
                while (notdone)
                {
                    // Each pass of the loop re-reads the zip and extracts it into the install
                    // folder, overwriting existing files.
                    var z = ZipFile.Read(zippath);
                    z.ExtractProgress += (s2, e3) =>
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() => {
                            var newText = "Unzip " + Math.Truncate(100.0 * e3.EntriesExtracted / e3.EntriesTotal).ToString() + "%";
                            if(newText!=lblProgress.Text)
                            {
                                lblProgress.Text = newText;
                            }
                        }));
                    };
                    Directory.CreateDirectory(path);
                    try
                    {
                        z.ExtractAll(path, true);
                        Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() =>
                        {
                            btnCheckNorviRenTurnkey.Background = new SolidColorBrush(Colors.LightGreen);
                            lblProgress.Text = "";
                        }));
                        _currentlyDownloading = false;
                        notdone = false;
                    }
                    catch (Exception ex)
                    {
                        // Invoke, not BeginInvoke, waits for the dialog, so notdone and the busy
                        // flag are set before the loop condition is tested again. Pressing OK
                        // retries the extraction; Cancel ends the loop.
                        Dispatcher.Invoke(DispatcherPriority.Input, (Action)(() =>
                        {
                            btnCheckNorviRenTurnkey.Background = new SolidColorBrush(Colors.Pink);
                            _currentlyDownloading= false;
                            notdone = false;
                            if (MessageBox.Show("Ouch - problem with unzip: " + ex.Message + "\r\nCould it be an old instance is already running and blocks file write?\r\n\r\nIf so - shut it down and retry!", "Error unzipping",MessageBoxButton.OKCancel) == MessageBoxResult.OK)                            
                            {
                                notdone = true;
                                _currentlyDownloading = true;
                            }
                            else { 
                                //give up and stop here
                            }
                        }));

                    }
                }

            });
        }

        string GetLocalTurnkeyInstallation()
        {
            // Fixed install folder under the user's local application data, ending in a backslash.
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\NorviRenTurnkeyCoreLocal\";                
        }


        void btnStartIISExpress_Click(object sender, RoutedEventArgs e)
        {
            Start();
        }

        public void Start()
        {
            if (String.IsNullOrEmpty(ModlrLogic.GetLoadedFile()))
            {
                MessageBox.Show("Please save your Model once before starting it");
                return;
            }
            var port = tbLocalTurnkeyPort.Text;
            var n = 8182;
            if (!int.TryParse(port, out n))
                n = 8182;
            port = n.ToString();

            TryAndStopARunningServer();

            // With the control visible, this assignment also rewrites the URL box through
            // tbLocalTurnkeyPort_TextChanged.
            tbLocalTurnkeyPort.Text = port;
            ModlrSettings.SetSettingAppWide("LocalTurnkeyPort",tbLocalTurnkeyPort.Text);
            ModlrSettings.SetSettingAppWide("CopyAssetsTKOnStart", cbCopyAssetsTKOnStart.IsChecked.ToString());            
            ModlrSettings.SaveSettings();
            tbLocalTurnkeyUrl.Text = @"http://localhost:" + port;
            
            string theLocalTurnkeyUrl = (tbLocalTurnkeyFileRoot.Text + "\\StreaminAppCoreWebApp.exe")
                .Replace("\\\\", "\\");
            

            var p = new ProcessStartInfo(theLocalTurnkeyUrl);

            p.Arguments = " -port=" + port + " -nohttps -host=localhost";
            p.WorkingDirectory = tbLocalTurnkeyFileRoot.Text;

            try {
                // AutoOpenBrowser decides whether the browser opens here, which happens before the
                // server process is started.
                LocalTurnkeyTryAndUpdateNorviRenOverridefile(AutoOpenBrowser, tbLocalTurnkeyFileRoot.Text,
                    cbCopyAssetsTKOnStart.IsChecked.Value, tbLocalTurnkeyUrl.Text);
                _netCoreProcess = Process.Start(p);
                _netCoreProcessPortUsedLast = port;
            }
            catch(Exception ex){
                MessageBox.Show("Failed to launch StreaminAppCoreWebApp. Is it correctly installed?\r\n"+ex.Message);
            }

            UpdateRunningFileInfo();
        }

        void btnLocalTurnkeyFileRoot_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new System.Windows.Forms.FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tbLocalTurnkeyFileRoot.Text = dlg.SelectedPath;
            }
        }

        void buttonBrowser_Click(object sender, RoutedEventArgs e)
        {
            LocalTurnkeyTryAndUpdateNorviRenOverridefile(true, tbLocalTurnkeyFileRoot.Text, cbCopyAssetsTKOnStart.IsChecked.Value, tbLocalTurnkeyUrl.Text);
        }

        /// <summary>
        /// In server mode, collects the server URL and the CloudName and CloudPwd settings.
        /// Otherwise it passes empty strings.
        /// </summary>
        bool LocalTurnkeyTryAndUpdateNorviRenOverridefile(bool startBrowser, string theLocalTurnkeyFileRoot, bool copyAssetsTKOnStart,string localTurnkeyUrl)
        {
            var mdrUrl="";
            var mdrPwd = "";
            var mdrUser = "";
            var doNorviRenServerInsteadOfXML = cbForData.SelectedIndex == 1;
            if (doNorviRenServerInsteadOfXML)
            {
                mdrUrl = ModlrLogic.GetBorPredServer();
                mdrUser = ModlrSettings.GetSetting("CloudName");
                mdrPwd = ModlrSettings.GetSetting("CloudPwd");
            }

            return TKCoreStartAndUpdate.LocalTurnkeyTryAndUpdateNorviRenOverridefile(startBrowser, theLocalTurnkeyFileRoot, copyAssetsTKOnStart,localTurnkeyUrl, doNorviRenServerInsteadOfXML,mdrUrl,mdrUser,mdrPwd);
        }

        void buttonCopyAssetsNow_Click(object sender, RoutedEventArgs e)
        {
            var currentLoadedFile = ModlrLogic.GetLoadedFile();
            if (!string.IsNullOrEmpty(currentLoadedFile))
            {
                // For a model at C:\m\Shop.xml the source is C:\m\Shop_AssetsTK. An empty target
                // directory copies into the root itself.
                var frompath = Path.GetDirectoryName(currentLoadedFile) + "\\" +
                                       Path.GetFileNameWithoutExtension(currentLoadedFile) + "_AssetsTK";
                CopyFromModelToServer(frompath,"");
            }
        }
        void buttonCopyFromServerToAssetsExtComp_Click(object sender, RoutedEventArgs e)
        {
            CopyFromServerBackToModel("EXT_Components");
        }        

        
        void CopyFromModelToServer(string frompath, string servertargetdir)
        {
            try
            {
                var dirName =frompath;
                if (Directory.Exists(dirName))
                    DirectoryCopy(dirName, tbLocalTurnkeyFileRoot.Text +"\\"+ servertargetdir, true);
                // Unchecks the start-time copy option even when the source folder does not exist.
                cbCopyAssetsTKOnStart.IsChecked = false;
            }catch (Exception ex)
            {
                MessageBox.Show("Error in invoking LocalTurnkey:\r\n" + ex.Message);
            }            
        }

        /// <summary>
        /// Copies the named folder from the server root back into the model's _AssetsTK folder
        /// under the same name. Nothing is copied if that server folder is absent.
        /// </summary>
        void CopyFromServerBackToModel(string path)
        {
            try
            {
                var currentLoadedFile = ModlrLogic.GetLoadedFile();
                if (!string.IsNullOrEmpty(currentLoadedFile))
                {
                    var frompath = Path.GetDirectoryName(currentLoadedFile) + "\\" +
                                   Path.GetFileNameWithoutExtension(currentLoadedFile) + "_AssetsTK\\"+path;

                    var dirName = tbLocalTurnkeyFileRoot.Text + "\\" +path;
                    if (Directory.Exists(dirName))
                        DirectoryCopy(dirName, frompath, true);
                }
                cbCopyAssetsTKOnStart.IsChecked = false;
            }catch (Exception ex)
            {
                MessageBox.Show("Error in invoking LocalTurnkey:\r\n" + ex.Message);
            }            
        }

        /// <summary>
        /// Recursive copy that overwrites files of the same name and creates destination folders as
        /// needed.
        /// </summary>
        static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                return;
            }

            // If the destination directory doesn't exist, create it. 
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, true);
            }

            // If copying subdirectories, copy them and their contents to new location. 
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        private void tbLocalTurnkeyFileRoot_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Changes made while the control is hidden, such as the assignments in the
            // constructor, are not written back to the settings.
            if (IsVisible)
            {
                ModlrSettings.SetSettingAppWide("LocalTurnkeyFileRoot", tbLocalTurnkeyFileRoot.Text);
                ModlrSettings.SaveSettings();
            }
        }

        private void tbLocalTurnkeyUrl_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsVisible)
            {
                ModlrSettings.SetSettingAppWide("LocalTurnkeyUrl", tbLocalTurnkeyUrl.Text);
                ModlrSettings.SaveSettings();
            }
        }

        private void tbLocalTurnkeyPort_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsVisible)
            {
                ModlrSettings.SetSettingAppWide("LocalTurnkeyPort", tbLocalTurnkeyPort.Text);
                // Changing the URL box here triggers its own handler, so the URL is saved as well.
                tbLocalTurnkeyUrl.Text = @"http://localhost:" + tbLocalTurnkeyPort.Text;
                ModlrSettings.SaveSettings();
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while the XAML is still loading, before btCloudSettings
            // has been assigned.
            if (btCloudSettings == null) return;

            if (cbForData.SelectedIndex == 0)
            {                
                btCloudSettings.Visibility = Visibility.Collapsed;
            }else
            {
                btCloudSettings.Visibility = Visibility.Visible;
            }
        }

        private void btCloudSettings_Click(object sender, RoutedEventArgs e)
        {
            ModlrLogic.DoCloudForm();
        }

        /// <summary>
        /// Runs the non-forced version check, then refreshes the label. Because extraction
        /// continues in the background, the label may be refreshed before the new files are
        /// unpacked.
        /// </summary>
        internal async void DownloadTKPrototyperIfItIsNotAvailable() {
            await DownloadNewTKCoreAsync(false);
            UpdateRunningFileInfo();
        }
    }
}
