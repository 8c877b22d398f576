/*
 * Base for parts of a bike setup that adjust named points of a built bike; Init receives the root
 * and a map from point names to transforms.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
    public abstract class BikeConstructorComponent : MonoBehaviour {
        public int priority;
        public bool physics;

        public abstract void Init(Transform root, Dictionary<string, Transform> points);

        protected void LogNoPointError(string pointName) {
            Debug.LogErrorFormat("Bike setup doesnt have point with name \"{0}\"", pointName);
        }
    }
}
