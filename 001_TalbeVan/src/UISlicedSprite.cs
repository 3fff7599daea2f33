/*
 * A UISprite whose type always reports Sliced, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	public override Type type
	{
		get { return UISprite.Type.Sliced; }
	}
}
