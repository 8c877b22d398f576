/*
 * Logging and timing helpers around Unity's logger. SeparateLog turns a message into text and
 * appends a formatted managed stack trace when Unity would attach one for that log type. It writes
 * the result in pieces of at most MaxLogSize characters, with Unity's own stack trace for that
 * type turned off during the writes and restored afterwards. StackTraceToString does the
 * formatting and is also exposed through ToPrintQuery. The Elapsed helpers measure real time from
 * an earlier reading.
 */
using System;
using System.Diagnostics;
using System.Text;
using SysDebug = System.Diagnostics.Debug;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

#pragma warning disable

// ReSharper disable once CheckNamespace
namespace Vellatix
{
public static class UnityDebugUtils
{
    //// Unity Log Size Limit
    //// 16Kb on Android
    //// 16Kb on Windows
    //// 1024b on iOS
    public static int MaxLogSize
    {
        get { return 1024; }
    }

    #region Elapsed

    /// <summary>
    /// from must be an earlier Time.realtimeSinceStartup value; the result is in real seconds and
    /// does not depend on the time scale.
    /// </summary>
    public static float ElapsedSeconds(float from)
    {
        return Time.realtimeSinceStartup - from;
    }

    public static float ElapsedMilliseconds(this float from)
    {
        return ElapsedSeconds(from) * 1000f;
    }

    #endregion Elapsed

    /// <summary>
    /// Writes one line per frame as Namespace.Type:Method(ParameterTypes), adding (file:line) when
    /// file data is available, so method Bar(int, string) of type Foo in namespace Vellatix gives
    /// Vellatix.Foo:Bar(Int32, String). startWithNewLine also puts a newline before the first frame
    /// so the trace can follow a message.
    /// </summary>
    private static string StackTraceToString(StackTrace stackTrace, bool startWithNewLine)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < stackTrace.FrameCount; i++)
        {
            var frame = stackTrace.GetFrame(i);

            if (i > 0 || startWithNewLine)
            {
                sb.Append('\n');
            }

            var methodInfo = frame.GetMethod();
            if (methodInfo == null)
            {
                sb.Append("Unknown method");
                continue;
            }

            var parameterInfos = methodInfo.GetParameters();

            // Namespace + Type + Method
            sb.Append(methodInfo.DeclaringType.Namespace ?? "global");
            sb.Append(".");
            sb.Append(methodInfo.DeclaringType.Name);
            sb.Append(":");
            sb.Append(methodInfo.Name);
            sb.Append("(");

            // Method parameters
            for (int j = 0; j < parameterInfos.Length; j++)
            {
                var parameterInfo = parameterInfos[j];

                if (j > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(parameterInfo.ParameterType.Name);
            }

            sb.Append(")");

            // Source location
            String fileName;
            // A failure to read the file name counts as missing file data, and the location part
            // is simply left out.
            try
            {
                fileName = frame.GetFileName();
            }
            catch (Exception)
            {
                fileName = null;
            }

            if (!String.IsNullOrEmpty(fileName))
            {
                sb.Append(" at (");
                sb.Append(fileName);
                sb.Append(":");
                sb.Append(frame.GetFileLineNumber());
                sb.Append(")");
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Ленивая версия строки константного стэк трэйса
    /// </summary>
    public static PrintUtils.PrintQuery ToPrintQuery(this StackTrace stackTrace)
    {
        return new PrintUtils.PrintQuery(() => StackTraceToString(stackTrace, false));
    }

    public static void LogLine(LogType logType)
    {
        var logger = Debug.logger;
        if (logger == null)
        {
            return;
        }

        logger.Log(logType, "--------------------------------");
    }

    public static void SeparateLog(LogType logType, object message)
    {
        SeparateLog(logType, null, message);
    }

    public static void SeparateLog(LogType logType, Object context, object message)
    {
        SeparateLogInternal(logType, context, message);
    }

    // ReSharper disable once InconsistentNaming
    private static void SeparateLogInternal(LogType logType, Object context, object message)
    {
        var logger = Debug.logger;
        if (logger == null)
        {
            return;
        }

        var maxLogSize = MaxLogSize;
        if (maxLogSize <= 0)
        {
            logger.Log(logType, message, context);
            return;
        }

        var stackTraceType = Application.GetStackTraceLogType(logType);

        // A null message is logged as the text null.
        var logText = message == null ? "null" : message.ToString();
        if (stackTraceType != StackTraceLogType.None)
        {
            // Skipping two frames drops this method and the SeparateLog overload that called it,
            // so the trace starts at the caller of SeparateLog; true asks for file and line data.
            var stackTrace = new StackTrace(2, true);
            logText += StackTraceToString(stackTrace, true);
            // Отключаем вывод стэк трэйса, т.к. он будет выведен вместе с текстом
            Application.SetStackTraceLogType(logType, StackTraceLogType.None);
        }

        // Cut into fixed size pieces
        for (int i = 0; i < logText.Length; i += maxLogSize)
        {
            // Every piece has MaxLogSize characters except the last: a 2500-character text goes
            // out as 1024, 1024 and 452, and an empty text logs nothing.
            var partLength = Mathf.Min(maxLogSize, logText.Length - i);
            var logTextPart = logText.Substring(i, partLength);
            logger.Log(logType, logTextPart, context);
        }

        // Включаем вывод стэк трэйса обратно
        Application.SetStackTraceLogType(logType, stackTraceType);
    }
}
}
