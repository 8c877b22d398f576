/*
 * Logging helpers for objects that carry their own DebugSettings. Each level (log, warning, error)
 * has a family of overloads. The forms without a context pass the item itself as the Unity
 * context, which is null when the item is not a Unity Object. All forms end in InvokeLog or
 * InvokeLogFormat, which emit only when the item's flag for that level is on and Unity's logger
 * allows the log type, then pass the text to UnityDebugUtils.SeparateLog for chunked output.
 */
using SysDebug = System.Diagnostics.Debug;
using UnityEngine;

#pragma warning disable 0618

namespace Vellatix
{
/// <summary>
/// Класс с настройками дебага
/// </summary>
[System.Serializable]
public class DebugSettings
{
    /// <summary>
    /// Включены ли лог сообщения
    /// </summary>
    public bool log = false;

    /// <summary>
    /// Включены ли предупреждения лог сообщения
    /// </summary>
    public bool warning = true;

    /// <summary>
    /// Включены ли ошибки лог сообщения
    /// </summary>
    public bool error = true;
}

public static class DebuggableUtils
{
    private static bool IsLogEnabled(bool flag, LogType logType)
    {
        // Both conditions must hold, and a null Debug.logger blocks output even when the flag is
        // set; with default DebugSettings, warnings and errors pass while plain log messages are
        // dropped.
        return flag && (Debug.logger != null && Debug.logger.IsLogTypeAllowed(logType));
    }

    #region Log

    public static void Log(this IDebuggable item, object message)
    {
        item.Log(message, item as Object);
    }

    public static void Log(this IDebuggable item, object message, Object context)
    {
        // Plain messages are gated by debugSettings.log; the warning and error overloads use their
        // own flags the same way.
        InvokeLog(item.debugSettings.log, LogType.Log, message, context);
    }

    public static void LogFormat(this IDebuggable item, string format, params object[] args)
    {
        item.LogFormat(item as Object, format, args);
    }

    public static void LogFormat(this IDebuggable item, Object context, string format, params object[] args)
    {
        InvokeLogFormat(item.debugSettings.log, LogType.Log, context, format, args);
    }
    #endregion

    #region Warning

    public static void LogWarning(this IDebuggable item, object message)
    {
        item.LogWarning(message, item as Object);
    }

    public static void LogWarning(this IDebuggable item, object message, Object context)
    {
        InvokeLog(item.debugSettings.warning, LogType.Warning, message, context);
    }

    public static void LogWarningFormat(this IDebuggable item, string format, params object[] args)
    {
        item.LogWarningFormat(item as Object, format, args);
    }

    public static void LogWarningFormat(this IDebuggable item, Object context, string format, params object[] args)
    {
        InvokeLogFormat(item.debugSettings.warning, LogType.Warning, context, format, args);
    }

    #endregion

    #region Error

    public static void LogError(this IDebuggable item, object message)
    {
        item.LogError(message, item as Object);
    }

    public static void LogError(this IDebuggable item, object message, Object context)
    {
        InvokeLog(item.debugSettings.error, LogType.Error, message, context);
    }

    public static void LogErrorFormat(this IDebuggable item, string format, params object[] args)
    {
        item.LogErrorFormat(item as Object, format, args);
    }

    public static void LogErrorFormat(this IDebuggable item, Object context, string format, params object[] args)
    {
        InvokeLogFormat(item.debugSettings.error, LogType.Error, context, format, args);
    }

    #endregion

    private static void InvokeLog(bool useLog, LogType logType, object message, Object context)
    {
        if (IsLogEnabled(useLog, logType))
        {
            UnityDebugUtils.SeparateLog(logType, context, message);
        }
    }

    private static void InvokeLogFormat(bool useLog, LogType logType, Object context, string format, object[] args)
    {
        if (IsLogEnabled(useLog, logType))
        {
            // string.Format runs only after the checks pass, so disabled calls skip the
            // formatting, and a format that does not match its arguments throws only when logging
            // is enabled.
            UnityDebugUtils.SeparateLog(logType, context, string.Format(format, args));
        }
    }
}
}
