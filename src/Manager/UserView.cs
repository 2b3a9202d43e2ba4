/*
 * Serializable user layout mapping grid positions to camera ids.
 */
using System;
using System.Collections.Generic;

namespace Manager
{
	[Serializable]
	public class UserView
	{
		public Guid Id;
		public string Name;
		public Greed GreedView;
		public Dictionary<int, Guid> Dict = new Dictionary<int, Guid>();
		public int IsDemo = 0;
		public Guid GetCameraId(int position)
		{
			// An unmapped position gets a fresh random Guid on every call, not Guid.Empty.
			return Dict.ContainsKey(position) ? Dict[position] : Guid.NewGuid();
		}
		public int Position = -1;
		
	}
}
