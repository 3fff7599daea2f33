/*
 * Loads the TipsListing text asset from Resources and returns its lines, split on newline.
 */
using UnityEngine;

namespace TalbeVan
{
	public static class TipsListing
	{
		public static string[] GetListing()
		{
			string location = "TextAssets/TipsListing";
			TextAsset text = Resources.Load(location) as TextAsset;
			return text.text.Split('\n');
		}
	}
}
