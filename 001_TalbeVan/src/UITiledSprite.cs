/*
 * Derives from UISlicedSprite but overrides its type to report Tiled instead.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite {

	public override Type type
	{
		get { return UISprite.Type.Tiled; }
	}
}
