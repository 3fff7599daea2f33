/*
 * Runs the settings screen: it creates the view, binds its buttons and sliders to handlers, and
 * opens the sound panel first. Three panels (sound, reset and credits) are shown one at a time.
 * Each Show method activates its window, hides the tween element of the panel shown before and
 * shows its own, with _currentTweenPanel recording which one is up. The sliders switch effects and
 * music on the audio manager, the reset confirmation wipes stored preferences, and return pops
 * this state.
 */
using Utilities;
using UnityEngine;
public class SettingsState : BasicGameState
{
    private SettingsView sv;

    /// <summary>
    /// The values double as indices into sv.tweenElements, so that list needs at least seven
    /// entries.
    /// </summary>
    private enum TweenPanel{
        reset = 4,
        sound = 5,
        credit = 6,
    }
    /// <summary>
    /// -1 marks that no panel has been shown yet, so the first switch has nothing to hide.
    /// </summary>
    private TweenPanel _currentTweenPanel = (TweenPanel)(-1);
   
    public override void OnStart()
    {
        view = SettingsView.Create();
        sv = view as SettingsView;

        base.OnStart();
        AddGUIListeners();

        base.OnStart();
        ShowSoundsWindow();
    }

    public override void OnEnd()
    {
        // Listeners come off before the base teardown.
        RemoveGUIListeners();
        base.OnEnd();
    }

    private void AddGUIListeners()
    {
        sv.AddReturnButtonListener(OnClickReturnButton);

        sv.AddSoundButtonListener(OnClickSoundButton);
        sv.AddSfxSliderListener(OnSliderSfxValueChanged);
        sv.AddBgmSliderListener(OnSliderBgmValueChanged);
    
        sv.AddFacebookButtonListener(OnClickFacebookButton);

        sv.AddResetButtonListener(OnClickResetButton);
        sv.AddResetConfirmButtonListener(OnClickResetConfirmButton);
        sv.AddResetCancelButtonListener(OnClickResetCancelButton);

        sv.AddCreditButtonListener(OnClickCreditButton);
    }

    private void RemoveGUIListeners()
    {
        sv.RemoveAllListeners();
    }

    private void OnClickReturnButton()
    {
        stateManager.PopState();
    }

    private void OnClickSoundButton()
    {
        Debug.LogWarning("OnClickSoundButton");
        ShowSoundsWindow();
    }

    private void OnSliderSfxValueChanged(float val)
    {
        Debug.LogWarning("OnSliderSfxValueChanged: " + val);
        // Only a value of exactly 1 turns effects on; any other value, such as 0 or 0.5, turns
        // them off.
        static_audiomanager.getInstance.setSfxOn(val == 1);
    }

    private void OnSliderBgmValueChanged(float val)
    {
        Debug.LogWarning("OnSliderBgmValueChanged: " + val);
        // Same rule as effects: only exactly 1 turns music on.
        static_audiomanager.getInstance.setBgmOn(val == 1);
    }

    private void OnClickFacebookButton()
    {
        Debug.LogWarning("OnClickFacebookButton");
    }

    private void OnClickResetButton()
    {
        Debug.LogWarning("OnClickResetButton");
        ShowResetWindow();
    }

    private void OnClickResetConfirmButton()
    {
        // Deletes every stored preference, not only the audio ones, writes that out, then turns
        // effects and music back on.
        Debug.LogWarning("OnClickResetConfirmButton");
        // 진짜루 리셋합니다잉
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        static_audiomanager.getInstance.setSfxOn(true);
        static_audiomanager.getInstance.setBgmOn(true);
    }

    private void OnClickResetCancelButton()
    {
        Debug.LogWarning("OnClickResetCancelButton");
    }

    private void OnClickCreditButton()
    {
        Debug.LogWarning("OnClickCreditButton");
        ShowCreditWindow();
    }

    private void ShowSoundsWindow()
    {
        // Returning early when the window is already open stops its tween from being hidden and
        // replayed.
        if (sv.soundsWindow.gameObject.activeSelf){
            return;
        }
    
        sv.resetWindow.gameObject.SetActive(false);
        sv.soundsWindow.gameObject.SetActive(true);
        sv.creditWindow.gameObject.SetActive(false);

        // GetInt gives 0 for a missing key, which puts the slider at its off position.
        sv.sfxSlider.value = PlayerPrefs.GetInt("SFXStatus");
        sv.bgmSlider.value = PlayerPrefs.GetInt("BGMStatus");

        if (_currentTweenPanel != (TweenPanel)(-1)){
            sv.tweenElements[(int)_currentTweenPanel].Hide(); 
        }
        // Example: coming from credits (6), tweenElements[6] hides, tweenElements[5] shows and
        // sound becomes current.
        sv.tweenElements[(int)(_currentTweenPanel = TweenPanel.sound)].Show();
    }

    private void ShowCreditWindow()
    {
        if (sv.creditWindow.gameObject.activeSelf){
            return;
        }

        sv.resetWindow.gameObject.SetActive(false);
        sv.soundsWindow.gameObject.SetActive(false);
        sv.creditWindow.gameObject.SetActive(true);

        if (_currentTweenPanel != (TweenPanel)(-1)){
            sv.tweenElements[(int)_currentTweenPanel].Hide(); 
        }
        sv.tweenElements[(int)(_currentTweenPanel = TweenPanel.credit)].Show();
    }

    private void ShowResetWindow()
    {
        if (sv.resetWindow.gameObject.activeSelf){
            return;
        }

        sv.resetWindow.gameObject.SetActive(true);
        sv.soundsWindow.gameObject.SetActive(false);
        sv.creditWindow.gameObject.SetActive(false);

        if (_currentTweenPanel != (TweenPanel)(-1)){
            sv.tweenElements[(int)_currentTweenPanel].Hide(); 
        }
        sv.tweenElements[(int)(_currentTweenPanel = TweenPanel.reset)].Show();
    }
}
