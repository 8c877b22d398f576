/*
 * Kinds of analytics event; None is the zero default.
 */
namespace Vellatix.Dirt.Analytics
{
	public enum AnalyticEventType
	{
        None,
		ResourceSource,
		ResourceSink,
		Design
	}
}
