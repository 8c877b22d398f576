/// <summary>Enum of log levels for debug output.</summary>
public enum PhotonLogLevel
{
    /// <summary>Show only errors. Minimal debug output.</summary>
    ErrorsOnly = 0,

    /// <summary>Logs some of the workflow.</summary>
    Informational = 1,

    /// <summary>Every bit of debug output is logged.</summary>
    Full = 2,
};
