/*
 * Plays the three stages of a bike part upgrade (start, upgrade, finish). Each stage runs a
 * configured app action as a coroutine that ends when the action stops executing. The start and
 * finish stages raise startEffect and endEffect before their action begins. Callers can yield on
 * the returned Coroutine to run the stages one after another.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class BikeCustomizationEffects : MonoBehaviour
	{
	    public event Action startEffect;

        public event Action endEffect;


        public AppActionInfo partStartAction;

        public AppActionInfo partUpgradeAction;

        public AppActionInfo partFinishAction;

        public Camera bikeCamera;

        public Transform cameraPoints;

	    public Coroutine PrepareUpgardePurchaseEffect()
	    {
	        CommonUtils.SafeInvoke(startEffect);
            return StartCoroutine(C_WaitAction(partStartAction));
	    }

        public Coroutine ShowUpgardeEffect()
        {
            return StartCoroutine(C_WaitAction(partUpgradeAction));
        }

        public Coroutine ClearUpgradePurchaseEffect()
	    {
	        CommonUtils.SafeInvoke(endEffect);
            return StartCoroutine(C_WaitAction(partFinishAction));
	    }

	    IEnumerator C_WaitAction(AppActionInfo info)
	    {
	        var action = AppModules.GetInstance<AppActions>().GetAction(info);
            action.SimpleStart();
            // The loop checks executing once per frame, so the coroutine ends on the first frame
            // the action is no longer running.
            while (action.executing)
	            yield return 0;
	    }
	}
}
