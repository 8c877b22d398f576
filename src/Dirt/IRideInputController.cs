namespace Vellatix.Dirt
{
	/// <summary>
	/// Marks a component that drives the local ride unit (player input or a test controller).
	/// </summary>
	public interface IRideInputController
	{
	}
}
