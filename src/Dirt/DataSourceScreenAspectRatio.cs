using Vellatix.Binding;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class DataSourceScreenAspectRatio : DataSource
	{
		public float minAspectRatio;
		public float maxAspectRatio;

		/// <summary> Текущие соотношение сторон экрана </summary>
		public float currrentAspectRatio
		{
			get { return Screen.width/(float) Screen.height; }
		}

		/// <summary> Прогресс изменения в соответствии с соотношением сторон </summary>
		public float aspectRatioProgress
		{
			get { return Mathf.InverseLerp(minAspectRatio, maxAspectRatio, currrentAspectRatio); }
		}

		private void OnEnable()
		{
			UICamera.onScreenResize += OnDataChanged;
		}

		private void OnDisable()
		{
			UICamera.onScreenResize -= OnDataChanged;
		}
	}
}
