/*
 * Hosts one SentinelItem in a 742 by 168 spacing control: Create builds and adds it from the
 * stored data, Remove detaches and cleans it, and UpdateLocationData only affects later Creates.
 */
using Data;
using UnityEngine;

namespace Sentinel
{
	public class SentinelItemContent : SpacingControl
	{
		private LocationData _data;

		public SentinelItem SentinelItem;

		public SentinelItemContent(LocationData data)
			: base(742, 168)
		{
			_data = data;
		}

		public void Create()
		{
			SentinelItem = new SentinelItem(_data);
			AddChild(SentinelItem, -1);
			Update();
		}

		public void Remove()
		{
			RemoveChild(SentinelItem);
			SentinelItem.Clean();
			SentinelItem = null;
		}

		public void UpdateLocationData(LocationData data)
		{
			_data = data;
		}
	}
}
