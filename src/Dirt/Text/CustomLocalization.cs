/*
 * Creates one module per CustomLocalizationModuleInfo in the database as a child of this object,
 * taken in priority order, and feeds each module the locale dictionary during Awake and whenever
 * DBText reports that text has loaded.
 */
using System.Collections.Generic;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt.Text
{
	public class CustomLocalization : MonoBehaviour
	{
		private Dictionary<CustomLocalizationModuleInfo, CustomLocalizationModule> _modules =
			new Dictionary<CustomLocalizationModuleInfo, CustomLocalizationModule>();

		private void Awake()
		{
			var modules = DB.GetItems<CustomLocalizationModuleInfo>();
			var sortedModules = modules.ToArraySorted(i => i.priority);
			foreach (var module in sortedModules)
			{
				_modules.Add(module, module.InstantiatePrefab<CustomLocalizationModule>(transform));
			}

			OnTextReload();
		}

		private void OnEnable()
		{
			DBText.textLoaded += OnTextReload;
		}

		private void OnDisable()
		{
			DBText.textLoaded -= OnTextReload;
		}

		private void OnTextReload()
		{
			var text = DBText.GetLocales();
			// Every module receives the same dictionary object in one pass;
			// DBItemKeyLocalizationModule writes entries into it.
			_modules.ForEach(m => m.Value.LoadText(text));
		}

		public CustomLocalizationModule GetModule(CustomLocalizationModuleInfo item)
		{
			return _modules.GetValue(item, null);
		}
	}
}
