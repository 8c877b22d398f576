using UnityEngine;

namespace Vellatix.Dirt
{
  /// <summary>
  /// Base for components under a ride unit: Awake finds the nearest RideUnit up the hierarchy,
  /// disables itself with a warning if there is none, and otherwise calls the overridable Init.
  /// </summary>
  public class RideUnitComponent : MonoBehaviour
  {
    public RideUnit unit
    {
      get;
      private set;
    }

    public IRidePlayer unitPlayer
    {
      get { return unit.ridePlayer; }
    }

    private void Awake()
    {
      unit = GetComponentInParent<RideUnit>();
			
      if (unit == null)
      {
				Debug.LogWarning("No ride unit", this);
        enabled = false;
        return;
      }

      Init();
    }

    protected virtual void Init()
    {
    }

    public bool IsMe(IRidePlayer player)
    {
      return unitPlayer == player;
    }

    public bool IsOther(IRidePlayer player)
    {
      return !IsMe(player);
    }
  }
}
