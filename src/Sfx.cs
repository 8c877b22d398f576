/*
 * Global sound-effect mute flag that raises changed only when the value actually flips.
 */
using System;
using Vellatix;

public class Sfx
{
	public static event Action changed;

	private static bool _mute;

	public static bool mute
	{
		get { return _mute; }
		set
		{
			if (_mute != value)
			{
				_mute = value;
				changed.SafeInvoke();
			}
		}
	}
}
