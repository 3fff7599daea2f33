/*
 * Loads the settings panel prefab under the 2D UI root and holds its three windows and two
 * sliders, which SettingsState switches between and reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsView : BasicView {

    private const string SETTINGS_PANEL     = "Prefabs/NewGUI/SettingsPanel";
    
    public RectTransform resetWindow;
    public RectTransform soundsWindow;
    public RectTransform creditWindow;

    public Slider sfxSlider;
    public Slider bgmSlider;

	public static SettingsView Create()
    {
        return Create<SettingsView>(SETTINGS_PANEL, MonoSingleton<Game>.instance.UI2D);
    }

    /// <summary>
    /// Each wrapper hands one fixed name and the callback to the base class's AddButtonListeners or
    /// AddSliderListeners; SettingsState removes them all at once through RemoveAllListeners rather
    /// than one by one.
    /// </summary>
    public void AddSoundButtonListener(UnityEngine.Events.UnityAction del)
    {
        AddButtonListeners("btn_sound", del);
    }

    /// <summary>
    /// Slider callbacks receive the slider's new value as a float.
    /// </summary>
    public void AddSfxSliderListener(UnityEngine.Events.UnityAction<float> del)
    {
        AddSliderListeners("sld_sfx", del);
    }

    public void AddBgmSliderListener(UnityEngine.Events.UnityAction<float> del)
    {
        AddSliderListeners("sld_bgm", del);
    }

    public void AddFacebookButtonListener(UnityEngine.Events.UnityAction del)
    {
        AddButtonListeners("btn_facebook", del);
    }

    public void AddResetButtonListener(UnityEngine.Events.UnityAction del)
    {
        AddButtonListeners("btn_reset", del);
    }

    public void AddResetConfirmButtonListener(UnityEngine.Events.UnityAction del)
    {
        AddButtonListeners("btn_confirm", del);
    }

    public void AddResetCancelButtonListener(UnityEngine.Events.UnityAction del)
    {
        AddButtonListeners("btn_cancel", del);
    }

    public void AddCreditButtonListener(UnityEngine.Events.UnityAction del)
    {
        AddButtonListeners("btn_credits", del);
    }

    public void AddReturnButtonListener(UnityEngine.Events.UnityAction del)
    {
        AddButtonListeners("btn_return", del);
    }
}
