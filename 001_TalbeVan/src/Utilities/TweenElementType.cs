/*
 * Four tween kinds, one for each edge: left, right, top and bottom.
 */
namespace Utilities
{
	public enum TweenElementType
	{
		TweenLeft,
		TweenRight,
		TweenTop,
		TweenBottom
	}
}
