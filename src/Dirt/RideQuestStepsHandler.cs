/*
 * Base for components that count one quest measure during a ride and report it under resultKey.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public abstract class RideQuestStepsHandler : MonoBehaviour {
    public string resultKey;

    public abstract int GetSteps();
}
}
