/*
 * A UISprite whose type always reports Filled, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFilledSprite : UISprite
{
	public override Type type
	{
		get { return UISprite.Type.Filled; }
	}
}
