// The host's mission scenes (Mission_I, Mission_2 ... Mission_20) and its prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Host prefabs by name, for spawn and for the scenes' references.</summary>
		public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

		static void Mission(int id)
		{
			throw new NotImplementedException("mission scenes");
		}

		public static string Spawn(string[] args)
		{
			throw new NotImplementedException("spawn");
		}

		public static string Ships()
		{
			throw new NotImplementedException("ships");
		}
	}
}
