/*
 * Form type that is shown for context items, typed by its info class.
 */
namespace Vellatix
{
	public class GUIContext : GUIForm<GUIContextInfo>
	{
	}
}
