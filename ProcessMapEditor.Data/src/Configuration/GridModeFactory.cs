/*
 * Maps a grid mode name, in any letter case, to its GridMode; null or unknown names fall through
 * to GridMode.None.
 */
using System;

namespace ProcessMapEditor.Data.Configuration
{
	public class GridModeFactory
	{
		private GridModeFactory()
		{}

		public static GridMode Parse(string mode)
		{
			try
			{
				switch (mode.ToLower())
				{
					case "dots":
						return GridMode.Dots;
					case "hidden":
						return GridMode.Hidden;
					case "lines":
						return GridMode.Lines;
				}
			}catch{}
			return GridMode.None;
		}
	}
}
