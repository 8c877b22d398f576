/*
 * Localization module that turns a TimeSpan into display text.
 */
using System;
using UnityEngine;

using Vellatix.Dirt;

namespace Vellatix.Dirt.Text
{
	public abstract class CustomLocalizationTime : CustomLocalizationModule
	{
		public abstract string GetTimeTitle(TimeSpan time);
	}
}
