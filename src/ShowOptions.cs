using System;

namespace Vellatix
{
    /// <summary>
    /// Set of requirement value flags to use with method IBaseGUIForm.Show().
    /// </summary>

	[Flags]
	public enum ShowOptions
	{    
        None						        = 0x0000,

        ShowImmediate                       = 0x0001,
        HideImmediate                       = 0x0002,

        /// <summary>
        /// If flag set, IBaseGUIForm object force to perform Show(), Hide() method.
        /// </summary>
        Force 							    = 0x0004,

        Immediate                           = ShowImmediate | HideImmediate,        
        ForceImmediate                      = Force | ShowImmediate | HideImmediate,
        ForceHideImmediate                  = Force |               HideImmediate
	}
}
