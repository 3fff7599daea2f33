/*
 * UI interfaces for an enabled flag and a color, plus a scroll direction enum.
 */
using UnityEngine;

namespace Utilities.UI
{
	public interface IUtilitiesUI
	{
		bool enabled {get; set;}
	}

	public interface IColor : IUtilitiesUI
	{
		Color color {get; set;}
	}

	public enum uScrollRectType
	{
		Horizontal,
		Vertical
	}
}
