/*
 * Formats a float number of seconds as localized time text. The localization module is looked up
 * on the first data preparation and then cached; while it cannot be found, the text stays empty.
 * While the component is enabled, a change in localization text triggers a receiver update.
 */
using System;
using System.Collections.Generic;

using Vellatix.Binding;
using Vellatix.Dirt.Text;

using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	public class DataTranslatorTimerText : DataTranslator
	{
		[SerializeField]
		[PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
		private PropertyDelegate _sourceProperty;
		[SerializeField]
		private CustomLocalizationModuleInfo _localizationInfo;

		private CustomLocalizationTime _localization;
		private string _text;

		public string text
		{
			get
			{
				return _text;
			}
		}

		protected override bool Init()
		{
			return _sourceProperty.Initialize<float>() && _localizationInfo != null;
		}

		private void CheckLocalizationModule()
		{
			// A module of any other type makes this cast throw, while a null result simply leaves
			// the field null for the next attempt.
			if (_localization == null) _localization = (CustomLocalizationTime)AppModules.GetInstance<CustomLocalization>().GetModule(_localizationInfo);
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			DBText.textChanged += UpdateReceiver;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			DBText.textChanged -= UpdateReceiver;
		}

		protected override void PrepareData(ref bool changed)
		{
			CheckLocalizationModule();

			string text = string.Empty;
			// The seconds pass through TimeSpan.FromSeconds, so 90.5 becomes 1 minute 30.5 seconds
			// before formatting.
			if (_localization != null) text = _localization.GetTimeTitle(TimeSpan.FromSeconds(PropertyDelegateUtils.Get<float>(_sourceProperty)));

			changed = text != _text;
			_text = text;
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _sourceProperty.GetTarget();
		}
	}
}
