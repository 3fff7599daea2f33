
/// <summary>
/// Game state that creates a stage-select view when it starts, then adds GUI listeners, and removes
/// them before ending the base state.
/// </summary>
public class ArmoryMenuState : BasicGameState {

	public StageSelectView ssv;
	
	public override void OnStart() {
		view = StageSelectView.Create();
		base.OnStart();

		AddGUIListeners();
	}

	public override void OnEnd() {
		RemoveGUIListerners();
		base.OnEnd();
	}

	private void AddGUIListeners() {

	}

	private void RemoveGUIListerners() {

	}

	private void OnClickSelect(UnityEngine.GameObject go) {

	}
}
