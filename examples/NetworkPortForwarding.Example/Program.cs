/*
 * Prints each command-line argument with its GB2312 hex text and its amount in Chinese capitals,
 * sending every line to both the console and LogHelper. With no arguments it prints usage and
 * exits.
 */
using System;
using System.IO;
using System.Threading;

namespace NetworkPortForwarding.Example
{
    /// <summary>
    /// 示例：对每个参数输出 GB2312 十六进制和金额大写，并写入日志
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("用法: NetworkPortForwarding.Example.exe 参数1 [参数2 ...]");
                return;
            }

            foreach (var arg in args)
            {
                var line = $"{arg} {ConvertHelper.StrToHex(arg, "gb2312", false)} {ConvertHelper.CmycurD(arg)}";
                Console.WriteLine(line);
                LogHelper.WriteLog(line);
            }

            //等待后台线程写入日志
            Thread.Sleep(500);
            // Prints today's yyyyMMdd.log path under LogHelper.LogPath, which is where the lines
            // above should have landed.
            Console.WriteLine(Path.Combine(LogHelper.LogPath, $"{DateTime.Now:yyyyMMdd}.log"));
        }
    }
}
