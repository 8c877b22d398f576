/*
 * Every frame, measures where each list item's tracked target sits relative to two widget
 * rectangles, inner and outer, in this object's local space. It writes the results onto the item's
 * GUIItemViewListItemCheckBounds and then calls Refresh. The list of item components is rebuilt on
 * enable and on every list change, so items added later are picked up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.NGUI
{
	[RequireComponent(typeof(GUIList))]
	public class GUIViewListItemsCheckBounds : GUIView
	{
		/// <summary> Границы всех элементов </summary>
		public UIWidget outerWidget;

		/// <summary> Границы "должны быть внутри" </summary>
		public UIWidget innerWidget;

		private Transform _transform;

		private GUIList _list;

		/// <summary>
		/// Holds one bounds component per current list item.
		/// </summary>
		private readonly List<GUIItemViewListItemCheckBounds> _items = new List<GUIItemViewListItemCheckBounds>();

		//--------------
		// Methods
		//--------------

		private void Awake()
		{
			_transform = transform;
			_list = GetComponent<GUIList>();
		}

		private void OnEnable()
		{
			_list.listChanged += FindListItems;
			FindListItems();
		}

		private void OnDisable()
		{
			_list.listChanged -= FindListItems;
		}

		private void FindListItems()
		{
			_items.Clear();
			foreach (var item in _list.currentListItems)
			{
				_items.Add(item.GetComponent<GUIItemViewListItemCheckBounds>());
			}
		}

		/// <summary>
		/// Builds the same box as ContextPoint: centred on the widget transform's local position,
		/// sized by width and height times scale, with zero depth.
		/// </summary>
		public static Bounds CalculateWidgetBounds(Transform relativeTo, UIWidget widget)
		{
			var targetTransform = widget.cachedTransform;
			var targetPosition = relativeTo.InverseTransformPoint(targetTransform.position);
			var targetScale = relativeTo.InverseTransformScale(targetTransform.lossyScale);
			var targetSize = Vector3.Scale(new Vector3(widget.width, widget.height), targetScale);
			var bounds = new Bounds(targetPosition, targetSize);
			return bounds;
		}

		private void Update()
		{
			var parentTransform = _transform;
			// Both rectangles are rebuilt every frame, so moving or resizing widgets are followed.
			var innerBounds = CalculateWidgetBounds(parentTransform, innerWidget);
			var outerBounds = CalculateWidgetBounds(parentTransform, outerWidget);

			foreach (var item in _items)
			{
				// Items without a target are skipped and keep their previous values.
				if (item.target == null)
				{
					continue;
				}

				var position = parentTransform.InverseTransformPoint(item.target.position);
				item.targetLocalPosition = position;

				item.inInnerBounds = innerBounds.Contains(position);
				item.inOuterBounds = outerBounds.Contains(position);

				item.innerClosestPosition = innerBounds.ClosestPoint(position);
				item.outerClosestPosition = outerBounds.ClosestPoint(position);
				// Points from the inner rectangle toward the target. For a target inside, the
				// closest point is the target itself, so the vector is zero and stays zero after
				// normalizing.
				item.direction = (position - item.innerClosestPosition).normalized;

				item.Refresh();
			}
		}
	}
}
