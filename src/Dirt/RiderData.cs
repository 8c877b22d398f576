/*
 * Describes a rider as a suit plus one of that suit's styles, read from and written to JSON under
 * the keys suit and style. Style changes go through SetStyle, which checks the suit and raises the
 * static partsChanged event, so every Rider showing this instance rebuilds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class RiderData : IJsonDecoding, IJsonCoding
	{
		public static event Action<RiderData> partsChanged;

		//
		//	Data
		//

		private RiderSuitInfo _suit;
		private RiderSuitStyleInfo _styleInfo;

		//
		//	Properties
		//

		public RiderSuitInfo suitInfo { get { return _suit; } }
		public RiderInfo riderInfo { get { return _suit.rider; } }

		public RiderSuitStyleInfo styleInfo { get { return _styleInfo; } set { SetStyle(value); } }

		//
		//	Constructors
		//

		public RiderData ()
		{
		}

		public RiderData(RiderSuitInfo suit) : this(suit, RiderInfoUtils.GetDefaultStyle(suit))
		{
		}

		public RiderData(RiderSuitInfo info, RiderSuitStyleInfo style)
		{
			_suit = info;
			_styleInfo = style;
		}

		//
		//	IJsonDecoding
		//

		public void Decode (IDictionary<string, object> hash)
		{
			_suit = hash.GetDBItem<RiderSuitInfo>("suit");
			// Decoding assigns the fields directly, with no suit check and no partsChanged event.
			_styleInfo = hash.GetDBItem<RiderSuitStyleInfo>("style");
		
		}

		//
		//	IJsonCoding
		//

		public void Encode (IDictionary<string, object> hash)
		{
			hash.Set("suit", _suit);
			hash.Set("style", _styleInfo);
		}

		//
		//	methods
		//

		public void SetStyle(RiderSuitStyleInfo style)
		{
			// A style from another suit throws before anything changes, and a null style throws
			// NullReferenceException here.
			CheckSuit(style.suit);

			if (_styleInfo != style)
			{
				_styleInfo = style;
				Changed();
			}
		}

		public RiderData Clone()
		{
			// The clone copies both the suit and the current style.
			var	ret = new RiderData(_suit, _styleInfo);
			return ret;
		}


		public bool HasChanges(RiderData other)
		{
			return _suit != other._suit ||
					_styleInfo != other._styleInfo;
		}


		private void CheckSuit(RiderSuitInfo oterSuitInfo)
		{
			if (suitInfo != oterSuitInfo)
			{
				throw new UnityException("Wrong suit: " + suitInfo + "/" + oterSuitInfo);
			}
		}

		private void Changed()
		{
			if (partsChanged != null)
			{
				partsChanged(this);
			}
		}
	}
}
