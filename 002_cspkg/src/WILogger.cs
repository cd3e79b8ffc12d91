using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps the client's log file (Logs/client.log in the user data folder). Lines written through
/// WICore are buffered and appended to the file on Update and Flush; the file is started anew by
/// Init at each launch. UploadLogFile hands the end of the file to FileUploader. It takes the
/// engine's log messages too: an exception is written to the file and told to WICrashMonitor, so that
/// the next start reports it.
/// </summary>
public class WILogger
{
    public const string LogFilePath = "Logs/client.log";

    private static WILogger instance;

    private readonly object bufferLock = new object();
    private StringBuilder buffer = new StringBuilder();
    private FileStream logFile;

    private WILogger()
    {
        Application.RegisterLogCallback(OnLogMessage);
    }

    private void OnLogMessage(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            Write("EXCEPTION", condition + "\n" + stackTrace);
            WICrashMonitor.Instance.NotifyCSharpExceptionDetected();
        }
    }

    public static WILogger Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WILogger();
            }
            return instance;
        }
    }

    public void Init()
    {
        if (logFile != null)
        {
            return;
        }
        logFile = WICore.GetFileStreamFromUserData(LogFilePath, FileMode.Create, FileAccess.Write, FileShare.Read);
        Flush();
    }

    public void Write(string level, object message)
    {
        lock (bufferLock)
        {
            buffer.AppendFormat("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}\n", DateTime.Now, level, message);
        }
    }

    public void Update()
    {
        Flush();
    }

    /// <summary>
    /// Appends the buffered lines to the file. Before Init they stay buffered.
    /// </summary>
    public void Flush()
    {
        if (logFile == null)
        {
            return;
        }
        byte[] bytes;
        lock (bufferLock)
        {
            if (buffer.Length == 0)
            {
                return;
            }
            bytes = Encoding.UTF8.GetBytes(buffer.ToString());
            buffer.Length = 0;
        }
        logFile.Write(bytes, 0, bytes.Length);
        logFile.Flush();
    }

    public void Reset()
    {
        Flush();
    }

    public void Shutdown()
    {
        Flush();
        if (logFile != null)
        {
            logFile.Close();
            logFile = null;
        }
    }

    /// <summary>
    /// Uploads the last maxBytes of the log, asking the player first when needConfirm is set.
    /// </summary>
    public void UploadLogFile(bool needConfirm, int maxBytes)
    {
        Flush();
        FileStream fs = WICore.GetFileStreamFromUserData(LogFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        if (fs == null)
        {
            return;
        }
        long start = Math.Max(0, fs.Length - maxBytes);
        byte[] contents = new byte[fs.Length - start];
        fs.Seek(start, SeekOrigin.Begin);
        int read = 0;
        while (read < contents.Length)
        {
            int count = fs.Read(contents, read, contents.Length - read);
            if (count <= 0)
            {
                break;
            }
            read += count;
        }
        fs.Close();

        string contentsName = string.Format("client_{0}_{1:yyyyMMddHHmmss}.log", SystemInfo.deviceUniqueIdentifier, DateTime.Now);
        FileUploader.UploadContents(contents, contentsName, string.Empty, needConfirm);
    }
}
