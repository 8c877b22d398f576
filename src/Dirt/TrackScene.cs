/*
 * Component that tags a scene object with its ride scene entry.
 */
using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
   public class TrackScene : MonoBehaviour
   {
      public RideSceneInfo sceneInfo;
   }
}
