/*
 * Keeps one LastLogin.log file in the folder from Utilities.GetLogsFilePath. CreateLastLogin
 * deletes any existing file and hands the text to Eventlogs, which appends it as one line on a
 * background task under a shared lock. GetLastLogin builds the same path and returns the file's
 * text, or an empty string.
 */
using engineeringTool.BusinessL;
using System;
using System.IO;
using System.Threading.Tasks;
using static engineeringTool.LoggingService;

namespace engineeringTool.Services
{
    /// <summary>
    /// 文件服务
    /// </summary>
    public class FileService
    {
        /// <summary>
        /// lastlogin 文件名
        /// </summary>
        static string lastLoginName = "LastLogin";
        /// <summary>
        /// Shared by every write task so that appends started by separate calls never run at the
        /// same time within this process.
        /// </summary>
        readonly static object locker = new object();
        /// <summary>
        /// 创建 LastLogin 文件
        /// </summary>
        /// <param name="data">内容</param>
        public static void CreateLastLogin(string data)
        {
            string docPath = Utilities.GetLogsFilePath();
            string fileName = lastLoginName;
            //此套路同 engineeringTool 项目
            string path = docPath + $@"\{fileName}.log";

            // The delete runs on the caller's thread before the write is queued, so a single call
            // leaves a file holding only its own line.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            //生成文件
            Eventlogs(docPath, path, data);
        }


        /// <summary>
        /// 获取 LastLogin 文件内容
        /// </summary>
        /// <returns></returns>
        public static string GetLastLogin()
        {
            string docPath = Utilities.GetLogsFilePath();
            string fileName = lastLoginName;
            //此套路同 engineeringTool 项目
            string path = docPath + $@"\{fileName}.log";

            try
            {
                if (!File.Exists(docPath))
                    return File.ReadAllText(path); //读取日志
            }
            catch (Exception)
            {
                // Any read error, such as a missing file, becomes an empty string, the same result
                // as when the read is skipped.
                return string.Empty; //（如果这里放日志，还得处理读到的内容是空时，重新创建文件，追加记录【文件不存在时】，没啥用处，而且频繁读日志，已经反复创建记录文件。log 也无用）
            }
            return string.Empty;
        }


        /// <summary>
        /// 生成日志文件
        /// </summary>
        /// <param name="docPath">文件夹</param>
        /// <param name="path">文件路径</param>
        /// <param name="data">要写入的数据</param>
        static void Eventlogs(string docPath, string path, string data)
        {
            // The task is started and not awaited, so CreateLastLogin returns before the text
            // reaches disk.
            Task.Factory.StartNew(() =>
            {
                lock (locker)
                {
                    try
                    {
                        //判断文件夹是否存在，如果不存在则新建
                        if (docPath != null && docPath.Length > 0)
                        {
                            if (!Directory.Exists(docPath))
                                Directory.CreateDirectory(docPath);
                        }

                        //判断文档是否存在
                        if (!File.Exists(path))
                        {
                            //using 代码块实现自动销毁内存垃圾
                            using (FileStream myFs = File.Create(path))
                            {
                                myFs.Dispose();

                            }
                        }

                        // Passing true opens the file in append mode, adding the data after any
                        // existing content.
                        using (StreamWriter streamWriter = new StreamWriter(path, true))
                        {
                            streamWriter.WriteLine(data); //写入
                            streamWriter.Close();
                            streamWriter.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is handed to the logging service and swallowed, so the
                        // caller is not told the write failed.
                        Error(ex, false);
                    }
                }
            });
        }
    }
}
