/*
 * Marks a part of the scene that can be switched on or off. Every live SubScene sits in a static
 * list, and SetActiveSubScene turns one on and all others off. Changes raise activeChanged, which
 * SubSceneComponent instances follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SubScene : MonoBehaviour
	{
		private static List<SubScene> _activeScenes = new List<SubScene>();

		private List<SubSceneObject> _objects = new List<SubSceneObject>();

		/// <summary>
		/// Null until SetActive first runs; until then active falls back to _activeByDefault.
		/// </summary>
		private bool? _active;
		[SerializeField] private bool _activeByDefault = true;

		public event Action activeChanged;

		public bool active
		{
			get
			{
				return _active ?? _activeByDefault;
			}
		}

		public static IEnumerable<SubScene> scenes
		{
			get
			{
				return _activeScenes.AsReadOnly();
			}
		}

		public static void SetActiveSubScene(SubScene activeScene)
		{
			foreach (var scene in _activeScenes)
			{
				scene.SetActive(scene == activeScene);
			}
		}

		private void Awake()
		{
			_activeScenes.Add(this);
		}

		private void Start()
		{
			// Raises activeChanged once at start so listeners get the default state, unless
			// SetActive already ran.
			if (_active == null)
			{
				SetActive(_activeByDefault);
			}
		}

		private void OnDestroy()
		{
			_activeScenes.Remove(this);
		}

		public void Activate()
		{
			SetActive(true);
		}

		public void Deactivate()
		{
			SetActive(false);
		}

		public void SetActive(bool active)
		{
			// The first call always raises the event; later calls raise it only on a real change.
			if (_active == null || _active.Value != active)
			{
				_active = active;
				RefreshComponents();
			}
		}

		public void RefreshComponents()
		{
			CommonUtils.SafeInvoke(activeChanged);
		}
	}
}
