/*
 * Integration tests that write real log files through LogHelper and then poll the disk, because
 * writes happen on a background thread and land later. Every log kind lives in its own folder
 * beside LogHelper.LogPath, and each day's file is named yyyyMMdd.log. Tests that change shared
 * settings such as AppFileLogPath restore them in finally so later tests see the defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace NetworkPortForwarding.Tests
{
    /// <summary>
    /// 日志帮助类测试：LogHelper 是静态共享的，所以都放在这一个类里依次运行
    /// </summary>
    public class LogHelperTests
    {
        private static readonly Encoding Gb2312 = Encoding.GetEncoding("gb2312");

        private static string Today => $"{DateTime.Now:yyyyMMdd}.log";

        /// <summary>
        /// The parent of LogPath is the root holding one folder per log kind.
        /// </summary>
        private static string LogRoot => Path.GetDirectoryName(LogHelper.LogPath);

        /// <summary>
        /// 后台每 100 ms 写一次：等文件里出现指定内容，最多 10 秒
        /// </summary>
        private static string WaitFor(string file, string text)
        {
            var content = "";
            // An IOException from the writer still holding the file is swallowed and the poll
            // retried. The closing Assert fails the test if the text never appears.
            for (var i = 0; i < 100 && !content.Contains(text); i++)
            {
                Thread.Sleep(100);
                try
                {
                    // The file is read as GB2312 so that Chinese text written by LogHelper matches
                    // the search string.
                    content = File.Exists(file) ? File.ReadAllText(file, Gb2312) : "";
                }
                catch (IOException)
                {
                }
            }
            Assert.Contains(text, content);
            return content;
        }

        [Fact]
        public void WritesEachKindIntoItsFolder()
        {
            LogHelper.WriteLog("日志 kinds");
            LogHelper.WriteErrorLog("error kinds");
            LogHelper.WriteNetLog("net kinds");
            LogHelper.WriteDebugLog("debug kinds");
            LogHelper.WriteAppLog("app kinds");
            // Each kind has its own folder, and with AppFileLogPath unset, app logs go to
            // AppFileLog.
            WaitFor(Path.Combine(LogRoot, "Log", Today), "日志 kinds");
            WaitFor(Path.Combine(LogRoot, "ErrorLog", Today), "error kinds");
            WaitFor(Path.Combine(LogRoot, "NetLog", Today), "net kinds");
            WaitFor(Path.Combine(LogRoot, "DebugLog", Today), "debug kinds");
            WaitFor(Path.Combine(LogRoot, "AppFileLog", Today), "app kinds");
        }

        [Fact]
        public void WritesACaughtException()
        {
            try
            {
                throw new InvalidOperationException("boom exception");
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(ex);
            }
            // Besides the message, the entry must carry the stack trace, which is shown by the
            // test method and namespace names appearing in the file.
            var content = WaitFor(Path.Combine(LogHelper.ErrorLogPath, Today), "boom exception");
            Assert.Contains(nameof(WritesACaughtException), content);
            Assert.Contains("NetworkPortForwarding.Tests", content);
        }

        [Fact]
        public void KeepsAFullDaysFileAndStartsANewOne()
        {
            var folder = LogHelper.NetLogPath;
            // The folder is emptied first so that the rolled-over file is the only other file
            // afterwards. 2097152 bytes (2 MiB) must count as full.
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(folder))
                File.Delete(file);
            var today = Path.Combine(folder, Today);
            File.WriteAllText(today, new string('x', 2097152));
            LogHelper.WriteNetLog("after full file");
            // The full file is expected to be renamed to eight digits plus six bracketed digits,
            // keeping all its bytes, and the new text starts a fresh file under today's name.
            var content = WaitFor(today, "after full file");
            Assert.DoesNotContain("xxx", content);
            var kept = Directory.GetFiles(folder).Single(f => f != today);
            Assert.Matches(@"^\d{8}\(\d{6}\)\.log$", Path.GetFileName(kept));
            Assert.Equal(2097152, new FileInfo(kept).Length);
        }

        [Fact]
        public void ClearLogDeletesOldLogsAndKeepsSystemLog()
        {
            LogHelper.WriteLog("today clear");
            var today = Path.Combine(LogHelper.LogPath, Today);
            WaitFor(today, "today clear");
            var old = Path.Combine(LogHelper.LogPath, "20000101.log");
            var system = Path.Combine(LogHelper.LogPath, "system.log");
            File.WriteAllText(old, "old");
            File.WriteAllText(system, "system");
            // ClearLog is expected to delete older dated logs but keep system.log and today's
            // file.
            LogHelper.ClearLog();
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(system));
            Assert.True(File.Exists(today));
        }

        [Fact]
        public void AppFileLogPathNamesTheAppLogFolder()
        {
            try
            {
                // AppFileLogPath names the app log folder under the log root.
                LogHelper.AppFileLogPath = "Api";
                LogHelper.WriteAppLog("api app folder");
                WaitFor(Path.Combine(LogRoot, "Api", Today), "api app folder");
                // 日志目录被同名文件占住时写不进去，之后的日志仍要写
                File.WriteAllText(Path.Combine(LogRoot, "NotAFolder"), "");
                LogHelper.AppFileLogPath = "NotAFolder";
                LogHelper.WriteAppLog("lost app folder");
                LogHelper.WriteLog("after app folder");
                WaitFor(Path.Combine(LogHelper.LogPath, Today), "after app folder");
            }
            finally
            {
                // Reset to null so that later tests write app logs to the default folder again.
                LogHelper.AppFileLogPath = null;
            }
        }
    }
}
