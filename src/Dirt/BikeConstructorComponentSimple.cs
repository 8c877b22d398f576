/*
 * Base for setup components that act on one named point. It looks up targetName among the points
 * and hands the transform it finds to the subclass's Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
    public abstract class BikeConstructorComponentSimple : BikeConstructorComponent {
        public string targetName;
        public bool ignoreError; //to not display error when target not found 

        protected abstract void Init(Transform root, Transform target);

        public override void Init(Transform root, Dictionary<string, Transform> points) {
            var target = points.GetValue(targetName);

            // When no point has that name, the subclass's Init never runs.
            if(target == null) {
                if(!ignoreError)
                    LogNoPointError(targetName);
                return;
            }

            Init(root, target);
        }

        protected void LogNoPointError(string pointName) {
            Debug.LogErrorFormat("Bike setup doesnt have point with name \"{0}\"", pointName);
        }
    }
}
