/// <summary>
/// Used to define the receivers of a RaiseEvent, except for the ones under Team Play section (which might override this setting).
/// </summary>
/// \ingroup publicApi
public enum ReceiverGroup : byte
{
    /// <summary>Default value. Used to define "Others" as receivers.</summary>
    Others = 0,

    /// <summary>Used to define "All" as receivers.</summary>
    All = 1,

    /// <summary>Used to define "Master Client" as receivers.</summary>
    MasterClient = 2
}
