/*
 * Asynchronous file logging: the Write methods only put a category key and the text on a shared
 * ConcurrentQueue. A background task started by the static constructor empties the queue every 100
 * ms and appends each entry to a per-day file in that category's folder under Log in the current
 * directory. A day file that has reached 2 MiB is copied to a time-stamped name and deleted before
 * the next write. ClearLog removes files older than 60 days from the general log folder, and every
 * folder path except the AppLog one is fixed when the type initializes.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Remoting;

namespace NetworkPortForwarding
{
    /// <summary>
    /// 日志帮助类
    /// </summary>
    public static  class LogHelper
    {
        /// <summary>
        /// Names the sub-folder under Log for AppLog entries, with null or empty selecting
        /// AppFileLog. AppLogPath reads it on each AppLog write, so changing it redirects later
        /// entries.
        /// </summary>
        public static string AppFileLogPath { get; set; }

        #region 文件操作

        private static string GetFileAbsolutePath(string fileSubPath, string fileRootPath = "Log")
        {
            // Leading and trailing backslashes and spaces are trimmed from the root. An empty root
            // gives the current directory and ignores fileSubPath, and a rooted root with no sub
            // path is used as is. Otherwise root and sub path are combined under the current
            // directory, and a rooted root replaces the current directory, as Path.Combine does.
            // ("ErrorLog", "Log") gives the current directory plus \Log\ErrorLog.
            fileRootPath = fileRootPath.Trim('\\').Trim();

            string absolutePath;
            if (string.IsNullOrEmpty(fileRootPath) || fileRootPath.Trim() == "")
                absolutePath = Directory.GetCurrentDirectory();
            else if (Path.IsPathRooted(fileRootPath) && (string.IsNullOrEmpty(fileSubPath) || fileSubPath.Trim() == ""))
                absolutePath = Path.GetFullPath(fileRootPath);
            else
                absolutePath = Path.GetFullPath(Path.Combine(Directory.GetCurrentDirectory(), fileRootPath, fileSubPath));

            return absolutePath;
        }

        /// <summary>
        /// 设置文件属性为普通
        /// </summary>
        /// <param name="filename"></param>
        private static void SetFileNormal(string filename)
        {
            // Clears only ReadOnly, Hidden and System, each by XOR and only when set, so other
            // attributes stay. File.Delete fails on a read-only file, which is why DeleteFile
            // calls this first.
            if (!File.Exists(filename)) return;
            var attr = File.GetAttributes(filename);
            if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                attr ^= FileAttributes.ReadOnly;

            if ((attr & FileAttributes.Hidden) == FileAttributes.Hidden)
                attr ^= FileAttributes.Hidden;

            if ((attr & FileAttributes.System) == FileAttributes.System)
                attr ^= FileAttributes.System;

            File.SetAttributes(filename, attr);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filename"></param>
        private static void DeleteFile(string filename)
        {
            if (!File.Exists(filename)) return;
            SetFileNormal(filename);
            File.Delete(filename);
        }
        #endregion

        #region Log
        /// <summary>
        /// Computed once, from the current directory at the moment the type initializes, so later
        /// directory changes do not move these folders. AppLogPath, by contrast, is recomputed on
        /// every access.
        /// </summary>
        public static string LogPath = GetFileAbsolutePath("Log", "Log");
        public static string ErrorLogPath = GetFileAbsolutePath("ErrorLog", "Log");
        public static string NetLogPath = GetFileAbsolutePath("NetLog", "Log");
        public static string DebugLogPath = GetFileAbsolutePath("DebugLog", "Log");
        public static string AppLogPath => GetFileAbsolutePath(string.IsNullOrEmpty(AppFileLogPath) ? "AppFileLog" : AppFileLogPath, "Log");

        /// <summary>
        /// Rotation threshold in bytes (2 MiB), compared with the current day file's length before
        /// each write.
        /// </summary>
        private const int LogFileSize = 2097152;
        private const int KeepLogDays = 60;

        /// <summary>
        /// Item1 is the category key set by the Write methods and Item2 the text. Producers on any
        /// thread enqueue without blocking.
        /// </summary>
        private static readonly ConcurrentQueue<Tuple<string, string>> QueueLog = new ConcurrentQueue<Tuple<string, string>>();

        /// <summary>
        /// Serializes WriteLogFile so that rotating and appending on the same file do not
        /// interleave.
        /// </summary>
        private static readonly object WriteLogLock = new object();


        /// <summary>
        /// 开始写日志了
        /// </summary>
        public static bool IsStartWrite = false;

        #endregion

        #region 静态构造
        /// <summary>
        /// 静态构造
        /// </summary>
        static LogHelper()
        {
            //队列消费线程
            Task.Factory.StartNew(() =>
            {
                // Field initializers run before this body, so the paths exist before the task
                // starts. Each round empties the queue, then sleeps 100 ms. An entry whose write
                // throws is printed to the console and dropped, and the loop keeps going.
                while (true)
                {
                    //重复循环移除指定次数日志
                    Tuple<string, string> result;
                    while (QueueLog.TryDequeue(out result))
                    {
                        try
                        {
                            WriteLogFile(result.Item1, result.Item2);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }

                    Thread.Sleep(100);
                }
            });
        }

        #endregion
        #region 写入日志文件
        /// <summary>
        /// 写入日志文件
        /// </summary>
        /// <param name="fileType">文件类型</param>
        /// <param name="logInfo">日志内容</param>
        private static void WriteLogFile(string fileType, string logInfo)
        {
            lock (WriteLogLock)
            {
                string logPath = LogPath;
                // Keys are compared exactly, with case, and an unknown key falls back to LogPath.
                if (fileType.Equals("ErrorLog"))
                    logPath = ErrorLogPath;
                else if (fileType.Equals("NetLog"))
                    logPath = NetLogPath;
                else if (fileType.Equals("Log"))
                    logPath = LogPath;
                else if (fileType.Equals("DebugLog"))
                    logPath = DebugLogPath;
                else if (fileType.Equals("AppLog"))
                    logPath = AppLogPath;

                var filename = Path.Combine(logPath, $"{DateTime.Now:yyyyMMdd}.log");
                // File.Exists is false for a folder, so CreateDirectory runs on every write; it
                // does nothing when the folder already exists.
                if (!File.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }
                
                if (File.Exists(filename))
                {
                    var currentFile = new FileInfo(filename);
                    // A day file at or above the threshold is copied to a name that adds (HHmmss)
                    // to the day stamp, then deleted, so the StreamWriter below starts a new file.
                    if (currentFile.Length >= LogFileSize)
                    {
                        currentFile.CopyTo(Path.Combine(logPath, $"{DateTime.Now:yyyyMMdd(HHmmss)}.log"));
                        currentFile.Delete();
                    }
                }
                // The file is opened in append mode with the GB2312 encoding for each entry and
                // closed right after, so each entry is written out when the using block ends.
                using (var logfile = new StreamWriter(filename, true, Encoding.GetEncoding("gb2312")))
                {
                    var info = $"--【{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}】--------------------**********--------------------\r\n{logInfo}";
                    logfile.WriteLine(info);
                    logfile.Flush();
                }
            }
        }
        #endregion

        #region 清理日志文件
        /// <summary>
        /// 清理日志文件
        /// </summary>
        public static void ClearLog()
        {
            try
            {
                // Only files in LogPath are examined. A file is deleted when its name, compared
                // ordinally, is not greater than the day stamp 60 days back. Rotated names carry a
                // suffix, so they compare greater on that boundary day, and names starting with
                // letters sort after digits and are kept. Any exception stops the sweep and is
                // printed to the console.
                var baseTime = DateTime.Now.AddDays(-KeepLogDays);
                var baseTimeString = baseTime.ToString("yyyyMMdd");
                var cglogFiles = Directory.GetFiles(LogPath);
                foreach (var file in cglogFiles)
                {
                    var fileDateTimeString = Path.GetFileNameWithoutExtension(file);

                    if (fileDateTimeString.ToLower().Trim() == "system")
                        continue;
                    if (string.CompareOrdinal(fileDateTimeString, baseTimeString) > 0)
                        continue;

                    DeleteFile(file);
                }
                 
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion
        #region 写日志(log)
        /// <summary>
        /// 写入日志信息(log)
        /// </summary>
        /// <param name="logInfo">日志信息</param>
        public static void WriteLog(string logInfo)
        {
            // Returns at once, and the consumer task writes the text within about 100 ms. Entries
            // still queued when the process exits are never written.
            QueueLog.Enqueue(new Tuple<string, string>("Log", logInfo));
        }
        #endregion

        #region 写错误日志(errorlog)
        /// <summary>
        /// 写入日志信息(errorlog)
        /// </summary>
        /// <param name="logInfo">日志信息</param>
        public static void WriteErrorLog(string logInfo)
        {
            QueueLog.Enqueue(new Tuple<string, string>("ErrorLog", logInfo));
        }
        #endregion

        #region 写入日志信息(errorlog)
        /// <summary>
        /// 写入日志信息(errorlog)
        /// </summary>
        /// <param name="ex">异常信息</param>
        public static void WriteErrorLog(Exception ex)
        {
            // This time stamp records when the entry was queued, and WriteLogFile adds its own
            // header above it with the write time.
            var logInfo =
                $"--【{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}】--------------------**********--------------------\r\n";
            if (!(ex is RemotingException))
            {
                logInfo = logInfo + "异常描述：\r\n" + ex.Message;
                logInfo += "\r\n";
                logInfo = logInfo + "异常位置：\r\n" + ex.StackTrace.Trim();
                logInfo += "\r\n";
                logInfo = logInfo + "异常行位置：\r\n" + ex.Source;
                logInfo += "\r\n";
            }
            else
            {
                // Remoting exceptions get the same fields, placed after a marker line.
                logInfo += "\r\n";
                logInfo += "----------[Remoting异常]----------------------------------";
                logInfo = logInfo + "异常描述：\r\n" + ex.Message;
                logInfo += "\r\n";
                logInfo = logInfo + "异常位置：\r\n" + ex.StackTrace.Trim();
                logInfo += "\r\n";
                logInfo = logInfo + "异常行位置：\r\n" + ex.Source;
                logInfo += "\r\n";
            }
            //写入队列
            QueueLog.Enqueue(new Tuple<string, string>("ErrorLog", logInfo));
        }
        #endregion

        #region 写入通讯日志(netlog)
        /// <summary>
        /// 写入通讯日志(netlog)
        /// </summary>
        /// <param name="logInfo">日志信息</param>
        public static void WriteNetLog(string logInfo)
        {
            QueueLog.Enqueue(new Tuple<string, string>("NetLog", logInfo));
        }
        #endregion

        #region  应用接口日志

        /// <summary>
        /// 应用接口日志
        /// </summary>
        /// <param name="logInfo"></param>
        public static void WriteAppLog(string logInfo)
        {
            QueueLog.Enqueue(new Tuple<string, string>("AppLog", logInfo));
        }
        #endregion

        #region 写入调试日志(debuglog)
        /// <summary>
        /// 写入调试日志(debuglog)
        /// </summary>
        /// <param name="logInfo">日志信息</param>
        public static void WriteDebugLog(string logInfo)
        {
            QueueLog.Enqueue(new Tuple<string, string>("DebugLog", logInfo));
        }
        #endregion
    }

}
