namespace Vellatix.Dirt
{
	/// <summary>
	/// Database item registering Rider under the Rider and Customization keys, and RiderRagdoll
	/// under Ragdoll.
	/// </summary>
	[DBComponent("Rider", typeof(Rider))]
	[DBComponent("Ragdoll", typeof(RiderRagdoll))]
	[DBComponent("Customization", typeof(Rider))]
	public class RiderInfo : DBItem
	{

	}
}
