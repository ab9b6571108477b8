/*
 * Downloads an update zip into the TEMP folder with WebClient and reports speed, remaining time
 * and percent through bound properties. It then checks the file's MD5 against a value passed on
 * the command line, extracts the zip over the install folder, rewrites the uninstall registry
 * entry and relaunches the main program. The constructor drives the flow: Init parses the
 * arguments, GetLocalFileList records the top-level names in the install folder, and StartDownLoad
 * begins the transfer. When the download completes, the handler resets the counters, reads the zip
 * entries, backs up matching files and starts InitUnzip. CurrBytes, PreBytes and ComputeFileSize
 * are shared by the one-second timer in both phases, and backups named guid@name in TEMP are
 * restored by DoRollBack or deleted by ClearBackup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using FenneNia.Updater.Util;
using FenneNia.Infrastructure.MVVM;
using LogerHepler = FenneNia.Infrastructure.LogerHepler;

namespace FenneNia.Updater.ViewModels
{
    #region 类

    /// <summary>
    /// View model bound to the updater window; properties with backing fields raise
    /// PropertyChanged, while plain auto-properties such as IsDownLoadComplete, CurrBytes and
    /// ComputeFileSize raise nothing when they change.
    /// </summary>
    public class UpdaterViewModel : INotifyPropertyChanged
    {
        #region 构造函数

        /// <summary>
        /// The order matters: Init sets _unpackPath, _timer and the URL that the next two calls
        /// use, and the lists filled by GetLocalFileList are later read by InitBackup to decide
        /// which files to back up.
        /// </summary>
        public UpdaterViewModel(string[] args)
        {
            Init(args);
            // Only the direct children of the install folder are listed, not nested ones;
            // DirectoryInfo throws if the folder does not exist, and nothing here catches that.
            GetLocalFileList(_unpackPath, ref _fileLst, ref _floderLst);
            // Returns as soon as the asynchronous download has been started; the rest of the
            // update continues from the WebClient completion event.
            StartDownLoad();
        }

        #endregion

        #region 字段

        /// <summary>
        /// Uninstall entry under HKEY_LOCAL_MACHINE whose DisplayVersion and DisplayName are
        /// rewritten after a successful unzip.
        /// </summary>
        private const string _subKey =
            "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{655A2DE6-C9A3-432E-951B-D773791C2653}_is1";


        private string _currentStatus;
        private double _currentPercent;
        /// <summary>
        /// Holds a duration as a DateTime counted from DateTime.MinValue, so only its time-of-day
        /// part carries meaning.
        /// </summary>
        private DateTime _timeRemaining;
        private string _donwLoadSpeed;
        /// <summary>
        /// Megabytes received so far, set only from the download progress event.
        /// </summary>
        private double _haveDownloaded;
        /// <summary>
        /// Holds the download percentage during the download, then accumulates compressed entry
        /// sizes during extraction.
        /// </summary>
        private double _currnetPresValue;
        /// <summary>
        /// Kept in a field so RestoreAll can dispose it.
        /// </summary>
        private WebClient _webClient;
        private DispatcherTimer _timer;

        /// <summary>
        /// 文件大小
        /// </summary>
        private double _fileSize;
        #endregion

        #region 属性

        /// <summary>
        /// Bound to the window's close action and wired to Close in Init.
        /// </summary>
        public ICommand CloseCmd { get; set; }

        /// <summary>
        /// 是否下载完成
        /// </summary>
        public bool IsDownLoadComplete { get; set; }
        /// <summary>
        /// 是否解压 完成
        /// </summary>
        public bool IsUnzipComplete { get; set; }
        /// <summary>
        /// 系统的Temp路径
        /// </summary>
        public string GetSysTempPath
        {
            // Full path of the downloaded zip in TEMP; null until StartDownLoad builds it.
            get { return _sysTempPath; }
        }
        /// <summary>
        /// 下载文件名
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// 获取文件（URL）路径
        /// </summary>
        public string UpdaterUrl { get; set; }

        /// <summary>
        /// 获取当前版本更新日志的路径
        /// </summary>
        public string UpdateLogAddress { get; set; }

        /// <summary>
        /// 上一个下载字节
        /// </summary>
        public long PreBytes { get; set; }

        /// <summary>
        /// 当前下载字节
        /// </summary>
        public long CurrBytes { get; set; }

        /// <summary>
        /// 当前版本号
        /// </summary>
        public string CurrentVersion { get; set; }

        /// <summary>
        /// 更新后的新版本号
        /// </summary>
        public string NewVersion { get; set; }

        /// <summary>
        /// 是否在下载
        /// </summary>
        private bool _isDownLoad;
        /// <summary>
        /// 是否在下载
        /// </summary>
        public bool IsDownLoad
        {
            get { return _isDownLoad; }
            set
            {
                _isDownLoad = value;
                // The literal name must match the property name exactly, or bindings to IsDownLoad
                // will not refresh.
                OnPropertyChanged("IsDownLoad");
            }
        }

        /// <summary>
        /// 计算文件的总大小
        /// </summary>
        public long ComputeFileSize { get; set; }

        /// <summary>
        /// Set true when the download finishes, switching the window from download view to
        /// extraction view.
        /// </summary>
        private bool _isUnZip;

        /// <summary>
        /// 是否在解压
        /// </summary>
        public bool IsUnZip
        {
            get { return this._isUnZip; }
            set
            {
                this._isUnZip = value;
                OnPropertyChanged("IsUnZip");
            }
        }

        /// <summary>
        /// 文件大小
        /// </summary>
        public double FileSize
        {
            get { return _fileSize; }
            set
            {
                _fileSize = value;
                OnPropertyChanged("FileSize");
            }
        }


        /// <summary>
        /// 当前下载状态
        /// </summary>
        public string CurrentStatus
        {
            get { return _currentStatus; }
            set
            {
                _currentStatus = value;
                OnPropertyChanged("CurrentStatus");
            }
        }


        /// <summary>
        /// 当前百分比
        /// </summary>
        public double CurrentPercent
        {
            // Kept in the 0 to 100 range in both phases: set from the WebClient percentage while
            // downloading and from CurrBytes/ComputeFileSize while extracting.
            get { return _currentPercent; }
            set
            {
                _currentPercent = value;
                OnPropertyChanged("CurrentPercent");
            }
        }


        /// <summary>
        /// 下载剩余时间
        /// </summary>
        public DateTime TimeRemaining
        {
            get { return _timeRemaining; }
            set
            {
                _timeRemaining = value;
                OnPropertyChanged("TimeRemaining");
            }
        }


        /// <summary>
        /// 下载速度
        /// </summary>
        public string DonwLoadSpeed
        {
            get { return _donwLoadSpeed; }
            set
            {
                _donwLoadSpeed = value;
                OnPropertyChanged("DonwLoadSpeed");
            }
        }


        /// <summary>
        /// 已下载文件大小
        /// </summary>
        public double HaveDownloaded
        {
            get { return _haveDownloaded; }
            set
            {
                _haveDownloaded = value;
                OnPropertyChanged("HaveDownloaded");
            }
        }


        /// <summary>
        /// 当前值（解压使用）
        /// </summary>
        public double CurrnetPresValue
        {
            // Interpreted against ProgressMaximum, which is 100 while downloading and the summed
            // compressed size while extracting.
            get { return this._currnetPresValue; }
            set
            {
                _currnetPresValue = value;
                OnPropertyChanged("CurrnetPresValue");
            }
        }

        private string _installFileName;
        /// <summary>
        /// 安装文件名
        /// </summary>
        public string InstallFileName
        {
            get { return _installFileName; }
            set
            {
                _installFileName = value;
                OnPropertyChanged("InstallFileName");
            }
        }

        /// <summary>
        /// Set to 100 by StartDownLoad, to 0 by RestoreAll, and to the total compressed size of all
        /// zip entries by GetFileInfo.
        /// </summary>
        private int _progressMaximum;
        /// <summary>
        /// 进度条最大值
        /// </summary>
        public int ProgressMaximum
        {
            get { return _progressMaximum; }
            set
            {
                _progressMaximum = value;
                OnPropertyChanged("ProgressMaximum");
            }
        }

        /// <summary>
        /// 系统Temp临时目录
        /// </summary>
        private string _sysTempPath;
        /// <summary>
        /// 解压文件储存路径
        /// </summary>
        private string _unpackPath = string.Empty;
        /// <summary>
        /// 解压进度报告
        /// </summary>
        private Progress<int> _progressIndicator;
        /// <summary>
        /// 获取来自服务器的相应文件Md5Code
        /// </summary>
        private string _strMd5 = string.Empty;


        private string _getSysTempPath;
        /// <summary>
        /// 撤消Token
        /// </summary>
        private CancellationTokenSource _cancellationToken;

        /// <summary>
        /// 备份文件列表
        /// </summary>
        private List<string> _lstBackupFiles;
        /// <summary>
        /// 备份回滚文件列表
        /// </summary>
        private List<string> _rollBackList = new List<string>();
        /// <summary>
        /// 指定文件夹内文件集合（备份使用）
        /// </summary>
        private readonly List<string> _fileLst = new List<string>();
        /// <summary>
        /// 指定文件夹内文件夹集合（备份使用）
        /// </summary>
        private readonly List<string> _floderLst = new List<string>();

        #endregion

        #region 方法

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="args">参数</param>
        private void Init(string[] args)
        {
            try
            {
                // Arguments are positional and all six are required: current version, new version,
                // log URL, package URL, install folder and expected MD5.
                CurrentVersion = args[0]; //当前版本号
                NewVersion = args[1];//更新版本号
                UpdateLogAddress = args[2];//日志URL
                UpdaterUrl = args[3]; //文件URL
                // The install folder arrives with '|' in place of spaces, so
                // "C:\Program|Files\App" becomes "C:\Program Files\App".
                _unpackPath = args[4].Replace("|", " "); //解压目录
                _strMd5 = args[5]; //获取来自服务器的相应文件Md5Code
            }
            catch (Exception ex)
            {
                // A short argument list throws IndexOutOfRangeException here; the status is shown,
                // the thread waits two seconds, and UpdaterClose ends the process.
                CurrentStatus = "服务器参数传递错误";
                LogerHepler.Loger.Info(ex.StackTrace);
                Thread.Sleep(2000);
                UpdaterClose();
            }

            Filename = UpdaterUrl.Substring(UpdaterUrl.LastIndexOf('/') + 1);
            // Appends ".zip" only when ".zip" occurs nowhere in the name, so "v2" becomes "v2.zip"
            // while "a.zip.bak" is left unchanged.
            Filename = Filename.LastIndexOf(".zip") == -1 ? Filename + ".zip" : Filename;
            
            CloseCmd = new RelayCommand(Close);

             //初始化定时器
            _timer = new DispatcherTimer();
            _timer.Tick += OnTick;
            // A one-second interval makes CurrBytes - PreBytes a bytes-per-second figure for
            // OnTick and GetTimeRemaining.
            _timer.Interval = new TimeSpan(0, 0, 0, 1);

            // Progress<T> posts each report to the SynchronizationContext that was current when it
            // was built, so ReportProgress runs on that context rather than on the Task.Run worker
            // that calls Report.
            _progressIndicator = new Progress<int>(ReportProgress);
            // Its token is only handed to Task.Run in StartUnpack, which checks it before the
            // extraction work starts.
            _cancellationToken = new CancellationTokenSource();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void Close()
        {
            // Once extraction has finished, the command does nothing; before that, it restores the
            // backups and then exits the process.
            if (!IsUnzipComplete)
            {
                //回滚
                DoRollBack();
                UpdaterClose();
            }
        }


        /// <summary>
        /// 开始文件下载
        /// </summary>
        private void StartDownLoad()
        {
            // The download progress bar is driven in percent, so its maximum is 100.
            ProgressMaximum = 100;

            IsDownLoad = true;
            IsUnZip = false;

            // Started before the transfer so the speed and remaining-time fields update every
            // second from the first progress event onward.
            _timer.Start();

            // Builds a path such as %TEMP%\v2.zip; the same path is later hashed, extracted, used
            // as the rollback cleanup target and deleted.
            _sysTempPath = Environment.GetEnvironmentVariable("TEMP") + "\\" + Filename;//获取当前系统TEMP路径

            try
            {
                using (_webClient = new WebClient())
                {
                    // Progress and completion events are raised through the SynchronizationContext
                    // of the thread that started the download, which is where the property updates
                    // and the follow-on extraction run.
                    _webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged);
                    _webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadFileCompleted);
                    CurrentStatus = "连接中...";
                    // Returns immediately after starting the transfer; completion, success or
                    // failure, is handled in OnDownloadFileCompleted.
                    _webClient.DownloadFileAsync(new Uri(UpdaterUrl), _sysTempPath);//方法里参数 1.第一个参数，文件URL 2.系统临时文件路径 + 文件名
                }
            }
            catch (Exception ex)//下载失败
            {
                // Only catches errors raised while starting the download, such as an invalid URI;
                // failures during the transfer arrive in e.Error instead.
                LogerHepler.Loger.Error("(Updater)UpdateViewModel.DonwLoadFiles(" + ex.StackTrace + ")");
            }
        }

        /// <summary>
        /// 修改注册表
        /// </summary>
        /// <param name="keyValue">要修改的键值</param>
        /// <param name="keyName">要修改的键名</param>
        /// <param name="baseKey">基本路径（常用是注册表的HKEY_LOCAL_MACHINE, HKEY_CLASSES_ROOT, HKEY_CURRENT_USER</param>
        /// <param name="subKey">子路径</param>
        private void ModifyRegistry(string keyValue, string keyName, RegistryKey baseKey, string subKey)
        {
            try
            {
                RegistryHepler helper = new RegistryHepler(baseKey, subKey);
                // Writes only when the value already exists with non-empty content, so a missing
                // value is logged and never created.
                if (!string.IsNullOrEmpty(helper.Read(keyName)))
                {
                    helper.Write(keyName, keyValue);
                }
                else
                {

                    LogerHepler.Loger.Error("(Updater)UpdateViewModel.ModifyRegistry: Modify Registry Failure，KeyName:" + keyName + ",KeyValue:" + keyValue);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the helper is logged together with the intended key and
                // value; the update still carries on.
                LogerHepler.Loger.Error("(Updater)UpdateViewModel.ModifyRegistry: Modify Registry Failure，KeyName:" + keyName + ",KeyValue:" + keyValue + ",Error Exception Infomation :" + ex.StackTrace);
            }
        }


        /// <summary>
        /// 退出程序
        /// </summary>
        private void UpdaterClose()
        {
            LogerHepler.Loger.Info("(Updater)UpdateViewModel.ExitApp(Exit Update App)");
            // Flushes and closes log4net before the restart, since the process is ended right
            // after.
            log4net.LogManager.Shutdown();
            // Runs synchronously on the UI dispatcher, blocking the caller until the lambda
            // finishes, which here means until the process exits.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // Launches the main program by a relative file name; if the start fails, the
                    // error is logged and the updater exits anyway.
                    Process.Start(@"FenneNia.exe");
                }
                catch (Win32Exception ex)
                {
                    LogerHepler.Loger.Error("(Updater)UpdateViewModel.ExitApp(" + ex.StackTrace + ")");
                }
                // Ends the process immediately, so any statement after a call to UpdaterClose in
                // its callers is never reached.
                Environment.Exit(0);
            });
        }

        /// <summary>
        /// 获取剩余时间
        /// </summary>
        private void GetTimeRemaining()
        {
            // Example: with ComputeFileSize 10,000,000, CurrBytes 4,000,000 and PreBytes
            // 3,000,000, the remaining bytes are 6,000,000 and the last interval moved 1,000,000.
            var bytesRemoved = ComputeFileSize - CurrBytes;//总文件大小 - （除去已经下载的大小等于当前未下载大小）
            var bytesBefore = CurrBytes - PreBytes;//当前字节数 - 上一个字节数 得出差值

            // Returns when nothing is left, including when the total is unknown, or when exactly
            // one interval's worth of bytes remains; PreBytes is not advanced in these cases.
            if (bytesRemoved <= 0 || bytesRemoved - bytesBefore == 0)
            {
                return;
            }

            // With no progress since PreBytes, the division would fail or give a negative time, so
            // nothing is shown and the next tick measures from the same older PreBytes.
            if (bytesBefore <= 0)
            {
                return;
            }

            //获得总的时间 总字节数/之前初始化或开始传输到目前的字节数
            long totalSeconds = bytesRemoved / bytesBefore;//秒

            DateTime time = new DateTime();
            DateTime timeSpan = time.AddSeconds(totalSeconds);
            TimeRemaining = timeSpan;
            // OnTick has already computed the speed from the old PreBytes, so this update must
            // come after that calculation.
            PreBytes = CurrBytes;//进入下一个状态前设置之前存储的字节数，然后才可以得出在这个时间间隔内下载的字节数
        }

        /// <summary>
        /// 转换文件大小
        /// </summary>
        /// <param name="byteSize"></param>
        /// <returns></returns>
        private string ConvertSize(long byteSize)
        {
            string size = "";
            // Despite the name, kb holds bytes; it is float so the divisions below keep fractions.
            float kb = byteSize;
            // The test is strictly greater than one unit, so exactly 1024 bytes prints as
            // "1024B/S" and 2048 prints as "2.00KB/S".
            if ((kb / 1024) > 1)//大于1K
            {
                if (kb / 1024 / 1024 > 1)//大于1M
                {
                    float mb = kb / 1024 / 1024;//MB
                    // Example: 1,572,864 bytes divided by 1024 twice gives "1.50MB/S".
                    size = mb.ToString("##0.00", CultureInfo.InvariantCulture) + "MB/S";
                }
                else
                {
                    size = (kb / 1024).ToString("##0.00", CultureInfo.InvariantCulture) + "KB/S";
                }
            }
            else
            {
                // Zero and negative differences also end up here, printed as whole bytes.
                size = kb.ToString(CultureInfo.InvariantCulture) + "B/S";
            }

            return size;

        }

        /// <summary>
        /// 停掉进度条、释放WebClient、等功能
        /// </summary>
        private void RestoreAll()
        {
            // Stops the timer and zeroes every counter so the extraction phase starts from zero;
            // GetFileInfo adds into ComputeFileSize, so this must run before it.
            if (_timer != null)
            {
                _timer.Stop();
            }

            if (_webClient != null)
            {
                _webClient.Dispose();
            }

            ProgressMaximum = 0;
            HaveDownloaded = 0;
            FileSize = 0;
            TimeRemaining = new DateTime();
            CurrnetPresValue = 0;
            DonwLoadSpeed = string.Empty;
            CurrentPercent = 0;

            ComputeFileSize = 0;
            CurrBytes = 0;
            PreBytes = 0;
        }

        /// <summary>
        /// 清空本次更新的备份文件信息
        /// </summary>
        private void ClearBackup()
        {
            try
            {
                // Runs only after a successful extraction; a delete that throws ends the loop, and
                // the remaining backups stay in TEMP.
                foreach (var item in this._rollBackList)
                {
                    if (File.Exists(item))
                    {
                        File.Delete(item);
                    }
                }
            }
            catch (Exception ex)
            {

                LogerHepler.Loger.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// 回滚
        /// </summary>
        /// <returns></returns>
        public bool DoRollBack()
        {
            try
            {
                foreach (var item in this._rollBackList)
                {

                    string address = item;
                    // Backups are named "<guid>@name", so the text after the last '@' is the
                    // original top-level name, e.g. "App.exe".
                    string fileName = address.Substring(address.LastIndexOf('@') + 1);
                    string localAddress = _unpackPath + "\\" + fileName;
                    // Restores a file only when the install folder still has it: the current copy
                    // is replaced by the backup, and then the backup is removed.
                    if (File.Exists(localAddress))
                    {
                        File.Delete(localAddress);
                        File.Copy(item,localAddress);
                        File.Delete(item);
                    }
                    // The downloaded zip is deleted inside the loop, so it is removed only when at
                    // least one backup is listed.
                    if (File.Exists(_sysTempPath))
                    {
                        File.Delete(_sysTempPath);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {

                LogerHepler.Loger.Error(ex.StackTrace);
      
                // Any exception stops the restore midway, leaving the remaining files unrestored;
                // Close ignores the result.
                return false;
            }
        }

        /// <summary>
        /// 初始化备份配置
        /// </summary>
        /// <returns></returns>
        private bool InitBackup()
        {
            // Backups go straight into the TEMP root, next to the downloaded zip.
            var backDir = Environment.GetEnvironmentVariable("TEMP");

            try
            {
                foreach (var item in this._lstBackupFiles)
                {
                    // Backs up a zip entry only when its full name equals a top-level file or
                    // folder name recorded at startup; "App.exe" matches, "lib/x.dll" does not.
                    if (item == this._fileLst.LastOrDefault(p => item == p) || item == this._floderLst.LastOrDefault(p => item == p))
                    {
                        var original = this._unpackPath + "\\" + item;
                        // The GUID prefix keeps backups of the same name from colliding, and the
                        // '@' separator is what DoRollBack splits on.
                        var copyTo = backDir + "\\" + this.GetGuid() + "@" + item;
                        // The path is recorded before the copy is attempted, so a copy that fails
                        // still leaves its entry in the rollback list.
                        this._rollBackList.Add(copyTo);
                        File.Copy(original, copyTo);
                    }
                }
                return true;
            }
            catch (Exception)
            {

                // The first failure stops all remaining backups and returns false;
                // OnDownloadFileCompleted ignores the result.
                return false;
            }

        }

        /// <summary>
        /// 获取Guid
        /// </summary>
        /// <returns>guid</returns>
        private string GetGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 遍历文件及文件夹
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="filseList"></param>
        /// <param name="floderList"></param>
        private void GetLocalFileList(string localPath, ref List<string> filseList, ref List<string> floderList)
        {
            //创建文件信息对象
            var info = new DirectoryInfo(localPath);
            //找到文件夹
            var folder = info.GetDirectories();
            //将文件夹添加进列表
            floderList.AddRange(folder.Select(subItem => subItem.Name));

            //找到文件
            var files = info.GetFiles();
            //将文件添加进列表
            filseList.AddRange(files.Select(subFile => subFile.Name));

        }

        /// <summary>
        /// 获取MD5Code
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        private string GetMd5HashFromFile(string fileName)
        {
            try
            {
                // A missing or locked file throws here; the error is logged and an empty string is
                // returned instead of a hash.
                FileStream file = new FileStream(fileName, FileMode.Open);
                var md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // "x2" gives two lowercase hex digits per byte, 32 characters for MD5; the
                    // comparison with the expected value is ordinal, so that value must be
                    // lowercase to match.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.Error("(Updater)UpdateViewModel.GetMD5Code(" + ex.StackTrace + ")");
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取文件解压信息
        /// </summary>
        /// <param name="fileToUnZip"></param>
        private void GetFileInfo(string fileToUnZip)
        {
            // A new list on each call, so entries from an earlier call do not carry over.
            _lstBackupFiles = new List<string>();

            try
            {
                using (var zipStream = new ZipInputStream(File.OpenRead(fileToUnZip)))
                {
                    ZipEntry entry;

                    while ((entry = zipStream.GetNextEntry()) != null)
                    {
                        _lstBackupFiles.Add(entry.Name);//备份的文件的信息

                        // Adds into ComputeFileSize without clearing it, which relies on
                        // RestoreAll having zeroed it first.
                        ComputeFileSize += entry.CompressedSize;
                    }

                    // Convert.ToInt32 throws OverflowException above int.MaxValue; the exception
                    // is logged, and ProgressMaximum keeps its earlier value of 0.
                    ProgressMaximum = Convert.ToInt32(ComputeFileSize);
                }
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.Error(ex.StackTrace);

            }
        }

        #endregion

        #region 事件

        void OnTick(object sender, EventArgs e)
        {
            // In both phases, speed is the growth of CurrBytes since PreBytes was last advanced by
            // GetTimeRemaining.
            DonwLoadSpeed = ConvertSize(CurrBytes - PreBytes);
            GetTimeRemaining();
        }

        void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
                CurrentStatus = " 正在下载..";
                CurrBytes = e.BytesReceived;//当前下载数
                CurrnetPresValue = e.ProgressPercentage;//当前的百分比
                CurrentPercent = e.ProgressPercentage;//当前的百分比（动态显示）
                // Multiplying by 1.00 forces floating-point division, so 5,242,880 bytes shows as
                // 5.0 MB.
                HaveDownloaded = e.BytesReceived / (1024*1024*1.00);//下载的字节数转MB
                FileSize = e.TotalBytesToReceive / (1024 * 1024 * 1.00);//总下载的字节数转MB
                // WebClient reports -1 when the server sends no length, and GetTimeRemaining then
                // skips its estimate.
                ComputeFileSize = e.TotalBytesToReceive;//总下载的字节数（通用型）
        }

        void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
                // Only one specific HResult value is acted on; any other error falls through and
                // processing continues as if the download had succeeded.
                if (e.Error != null) //不等于NUll就表示下载中途异常
                {
                    var result = e.Error.HResult;
                    switch (result)
                    {
                        case -2146233079:
                            {
                                CurrentStatus = "网络中断或异常，将5秒后自动退出更新.";
                                LogerHepler.Loger.Error("(Updater)UpdateViewModel.DownloadFileCompleted(Network interrupt or exception)");
                                // Waits five seconds on the current thread, then exits through
                                // UpdaterClose, so the code below never runs in this case.
                                Thread.Sleep(5000);
                                UpdaterClose();
                            }
                            break;
                    }
                }

                // Must come before GetFileInfo, which adds into ComputeFileSize, and before
                // extraction, which counts CurrBytes up from zero.
                RestoreAll();//恢复属性
                GetFileInfo(_sysTempPath); //获取刚下载完成的压缩包内的文件信息
                // Backups have to exist before InitUnzip starts overwriting files in the install
                // folder.
                InitBackup();
                IsDownLoadComplete = true; //下载完成
                CurrentStatus = "下载完成"; //向客户端赋值
                IsDownLoad = false;
                IsUnZip = true;

                Thread.Sleep(1000);
                // InitUnzip is async void, so this returns at its first await and the handler
                // finishes while extraction is still running.
                InitUnzip();//开始解压
 
        }

        /// <summary>
        /// 初始化解压信息
        /// </summary>
        private async void InitUnzip()
        {
            // RestoreAll stopped the timer, so it is restarted here to refresh the speed while
            // entries are being extracted.
            _timer.Start();//开始进度条
            //安全校验
            string strHashMd5 = GetMd5HashFromFile(_sysTempPath);//生成指定文件的MD5Code
            if (!File.Exists(_sysTempPath))
            {
                CurrentStatus = "更新文件不存在";
                LogerHepler.Loger.Info("(Updater)UpdateViewModel.InitUnzip(Update file does not exist)");
                Thread.Sleep(5000);
                UpdaterClose();
                return;
            }
            if (strHashMd5 != _strMd5)
            {
                CurrentStatus = "下载的文件MD5碼与服务器MD5碼不一致，将5秒后自动退出更新.";
                LogerHepler.Loger.Info("(Updater)UpdateViewModel.InitUnzip(Current donwload files MD5 code ,With server MD5 code different,Server MD5 code：" + _strMd5 + "Local MD5 code：" + strHashMd5 + ")");
                Thread.Sleep(5000);
                UpdaterClose();
                return;
            }
            // Extraction runs on a worker thread, with per-entry progress reported back through
            // _progressIndicator.
            var task = StartUnpack(_sysTempPath, _unpackPath, _progressIndicator, _cancellationToken.Token);//开始解压

            // The await resumes on the captured context, so the status updates and registry writes
            // below happen there.
            var result = await task;
            if (result)
            {
                CurrentStatus = "解压完成";
                if (File.Exists(_sysTempPath))
                {
                    File.Delete(_sysTempPath);//删掉临时文件
                }
                LogerHepler.Loger.Info("(Updater)UpdateViewModel.InitUnzip(Unzip Successful)");
                // Backups are removed only on success; on the failure branch they stay in place
                // for a later Close to restore.
                ClearBackup();
                Thread.Sleep(1000);

                //修改注册表显示内容(卸载列表对应的名称和版本号)
                ModifyRegistry(NewVersion, "DisplayVersion", Registry.LocalMachine, _subKey);
                ModifyRegistry("WCA赛事平台" + NewVersion, "DisplayName", Registry.LocalMachine, _subKey);

                UpdaterClose();
            }
            else
            {
                // The window stays open; if IsUnzipComplete is still false, Close will roll back
                // and exit.
                CurrentStatus = "解压失败";
                LogerHepler.Loger.Info("(Updater)UpdateViewModel.InitUnzip(Unzip Failure)");
            }
        }

        /// <summary>
        /// 开始解压缩
        /// </summary>
        /// <param name="fileToUnZip">要解压的文件地址</param>
        /// <param name="unZipDestination">解压目的地（这里可以理解创建的目标文件夹）</param>
        /// <param name="progress">进度报告</param>
        /// <param name="ct">撤消Token</param>
        /// <returns></returns>
        private async Task<Boolean> StartUnpack(string fileToUnZip, string unZipDestination, IProgress<int> progress, CancellationToken ct)
        {
            try
            {
                Func<bool> func =
                    () =>
                    {
                        // This lambda runs on a thread-pool thread, so the property setters it
                        // calls raise PropertyChanged from that thread.
                        using (var zipStream = new ZipInputStream(File.OpenRead(fileToUnZip)))
                        {
                            CurrentStatus = "解压中...";

                            ZipEntry entry;
                            while ((entry = zipStream.GetNextEntry()) != null)
                            {
                                // Counts every entry, directories included, so CurrBytes reaches
                                // ComputeFileSize once all entries have been read.
                                CurrBytes += entry.CompressedSize;
                                unZipDestination += "\\";
                                // For "lib/x.dll" this is "x.dll"; for a directory entry such as
                                // "lib/" it is empty, so the block below is skipped after the
                                // folder has been created.
                                string fileName = Path.GetFileName(entry.Name);//返回路径字符串的文件名和扩展名
                                //创建文件的路径
                                string destination = Path.GetDirectoryName(unZipDestination + entry.Name) + "\\";
                                // Creates the entry's folder, e.g. "C:\App" plus "lib/x.dll" gives
                                // "C:\App\lib"; an existing folder is left as it is.
                                Directory.CreateDirectory(destination);
                                //创建具体文件
                                string strFileDestination = destination + fileName;
                                if (fileName != string.Empty)
                                {
                                    // The report is posted asynchronously, so ReportProgress may
                                    // read CurrBytes after later entries have already added to it.
                                    progress.Report(Convert.ToInt32(entry.CompressedSize));//报告进度条

                                    InstallFileName = fileName;

                                    if (File.Exists(strFileDestination))
                                    {
                                        try
                                        {
                                            // A file that cannot be deleted, for example because
                                            // it is in use, is logged and skipped, which leaves
                                            // the old version in place.
                                            File.Delete(strFileDestination);
                                        }
                                        catch (Exception ex)
                                        {
                                            //记录且跳过
                                            LogerHepler.Loger.Error("(Updater)UpdateViewModel.StartUnpack(Unzip file error " + ex.StackTrace +")");
                                            continue;
                                        }
                                    }

                                    // File.Create truncates any existing file; the loop copies the
                                    // current entry in 2048-byte chunks until Read returns 0 at
                                    // the end of that entry.
                                    using (FileStream streamWriter = File.Create(strFileDestination))//开始写文件
                                    {
                                        int size = 2048;
                                        byte[] data = new byte[2048];
                                        while (true)
                                        {
                                            size = zipStream.Read(data, 0, data.Length);
                                            if (size > 0)
                                            {
                                                streamWriter.Write(data, 0, size);
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // Set only after every entry has been processed, which is what turns
                            // Close into a no-op.
                            IsUnzipComplete = true;
                            return true;
                        }
                    };

                // A token cancelled before the task starts raises TaskCanceledException, and an IO
                // error inside the lambda surfaces at this await; both land in the catch below and
                // return false.
                bool b= await Task.Run(func, ct);
                return b;
            }
            catch (Exception ex)
            {
                LogerHepler.Loger.Error(ex.StackTrace);
                return false;
            }

        }

        private void ReportProgress(int value)
        {
            CurrentStatus = "正在解压...";
            // Accumulates compressed entry sizes toward ProgressMaximum, which GetFileInfo set to
            // their sum.
            CurrnetPresValue += value;
            // Guards the division below and skips updates until both counters are positive.
            if (CurrBytes <= 0 || ComputeFileSize <= 0)
            {
                return;
            }

            // Example: CurrBytes 2,000,000 of ComputeFileSize 3,000,000 gives 0.6667, rounded to
            // 0.67, shown as about 67.
            CurrentPercent = Math.Round((double)CurrBytes / ComputeFileSize, 2) * 100;
        }
        #endregion

        #region INotifyPropertyChanged 事件

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null or empty name tells WPF bindings that every property of this object has changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    #endregion
}
