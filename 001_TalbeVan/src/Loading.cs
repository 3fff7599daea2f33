/*
 * Runs the loading screen. It loads the Game scene additively, waits for the game to initialize,
 * then fades its own background out and hides itself. A uAlpha tween between 0 and 1 drives the
 * fade, and OnShowLoadingBackgroundUpdate applies a value to the background, indicator, glow and
 * tip colours. After a fade-out, players who have played at least one game and have not removed
 * ads are offered orbs for watching an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Utilities.UI;
using TalbeVan;

public class Loading : MonoBehaviour 
{

	public Image bgImage;
	public Image valneroGlowImage;
	public Image activityIndicatorImage;
	public Text bgText;
	public Text[] periodTexts;
	public float delay;
	public float offsetDuration;
	public RectTransform activityIndicatorRect;
	public Text tipsText;

	public uAlpha ualpha;

	private Game _game;
	/// <summary>
	/// Resolved lazily from the singleton and cached on first use.
	/// </summary>
	protected Game game {
		get {
            return _game ?? ( _game = MonoSingleton<Game>.instance );
		}
	}

	// Use this for initialization
	void Awake () {
		ualpha.AddAlluButtonListener(OnClickUButton);
		StartCoroutine("InitialLoadCoroutine");
	}

    /// <summary>
    /// Static, so taps on the loading background are counted across loads. A count below ten is
    /// reset at each load, and once it reaches ten, clicks stop counting.
    /// </summary>
    static int clickCount = 0;

	IEnumerator InitialLoadCoroutine()
	{
		if (clickCount < 10) 
		{
			clickCount = 0;
		}

		string[] tips = TipsListing.GetListing();
		// Random.Range with ints excludes the upper bound, so with 10 lines the index runs from 1
		// to 8, and the first and last lines are never picked.
		tipsText.text = tips[Random.Range(1, tips.Length - 1)];

		Application.LoadLevelAdditive("Game");
		yield return Application.isLoadingLevel;
		yield return StartCoroutine(game.InitializeCoroutine());
		yield return StartCoroutine(ShowLoadingBackgroundCoroutine(false, 0.75f));
	}
	
	// Update is called once per frame
	void Update () {
	
		// Turns the indicator one full revolution per second, clockwise.
		activityIndicatorRect.Rotate(new Vector3(0, 0, -360*Time.deltaTime));
	}

	public IEnumerator ShowLoadingBackgroundCoroutine(bool flag, float duration = 0.75f) {
		if (flag)
			gameObject.SetActive (flag);

		yield return new WaitForSeconds (delay);

		float fr = flag ? 0 : 1;
		float to = flag ? 1 : 0;

		ualpha.valueFrom = fr;
		ualpha.valueTo = to;
		ualpha.duration = duration;
		ualpha.Play ();
		yield return new WaitForSeconds (duration + offsetDuration);
		game.ShowCurrentState(!flag);
		if (!flag) 
		{
			gameObject.SetActive(flag);

			if(Game.gameCount >= 1 && PlayerPrefs.GetInt("REMOVEADS", 0) == 0)
				MonoSingleton<PopupManager>.instance.Show("N O T i C E",
				    "W A T C H   A D S   T O   G A I N   5 0 0   O R B S",
				          OnYes, OnNo, 0.25f, PopupManager.PopupType.Default);
		}
	}

	private void OnNo(uButton btn)
	{
		MonoSingleton<PopupManager>.instance.Hide();
	}
	
	private void OnYes(uButton btn)
	{
		MonoSingleton<PopupManager>.instance.Hide();
		
		// If no interstitial could be shown, the ad is initialized again.
		if(!UnityAds.instance.ShowInterstitial())
		{
			UnityAds.instance.InitAd(true);
		}
	}

	public void OnShowLoadingBackgroundUpdate(float val)
	{
		bgImage.color = new Color(0f, 0f, 0f, val);
		activityIndicatorImage.color = new Color(1f, 1f, 1f, val);

		Color col = valneroGlowImage.color;
		col.a = val;
		valneroGlowImage.color = col;

		col = tipsText.color;
		col.a = val;
		tipsText.color = col;
	}

	private void OnClickUButton(uButton btn)
    {
		if (clickCount >= 10) {
			return;
		} 

		Debug.LogWarning("yolo");
		switch(btn.name)
		{
		case "btnLoadingBG":
			++clickCount;
			break;
		}
	}
}
