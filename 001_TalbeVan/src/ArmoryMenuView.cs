/*
 * View whose factory builds a StageSelectView from the armory panel's stage-select path under the
 * 3D UI root; it shows and closes without animation.
 */
using UnityEngine;


public class ArmoryMenuView : BasicView {

	public UIEventListener.VoidDelegate onClickArmory;

	private const string STAGE_PANEL = "Canvas/ArmoryPanel/StageSelectPanel";

	public static StageSelectView Create() {
		return Create<StageSelectView>(STAGE_PANEL, Game.instance.UI3D);
	}
	
	public override void Show(bool animated, params System.Action[] dels) {
		base.Show(false, dels);
	}

	public override void Close(bool animated, params System.Action[] dels) {
		base.Close(false, dels);
	}
}
