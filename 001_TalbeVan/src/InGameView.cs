/*
 * HUD for a play session. Create loads the GamePanel prefab under the 2D UI root. The Setup
 * methods switch the mode label, timer and objective text per mode. ActivateShipUI fades in the
 * ship, boost and combo images and starts the objective text pulsing forever. Close is always
 * unanimated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class InGameView : BasicView
{
    const string IN_GAME_PANEL = "Prefabs/NewGUI/GamePanel";

    public Transform panPanel;
    public Text scoreText;
    public Text comboText;
    public Text orbsText;
    public Text timerText;
    public Text modeText;
    public Text counter;
    public Text WorldTutorial;
    public Text InvasionWorldLife;

    public Image shipUI;
    public Image[] lives;
    public Image[] bombs;
    public Image boostImg;
    public Image comboImg;
    public Image otherLife;
    public Image progressBar;
    public Image BossHpBar;

    public MovementPad2 movementPad2;
    public RotationPad2 rotationPad2;

    public static InGameView Create()
    {
        return Create<InGameView>(IN_GAME_PANEL, MonoSingleton<Game>.instance.UI2D);
    }

    public override void ShowAnimated()
    {
        TweenShow();
    }

    public override void HideAnimated()
    {
        TweenHide();
    }

    public override void Close(bool animated, params Action[] dels)
    {
        base.Close(false, dels);
    }

    /// <summary>
    /// Time trial is the only setup that turns the timer on; every other setup turns it off.
    /// </summary>
    public void SetupTimeTrial()
    {
        timerText.gameObject.SetActive(true);
        modeText.text = "T  I  M  E";
        WorldTutorial.gameObject.SetActive(true);
        WorldTutorial.text = "Destroy as much enemies as you can within the time limit";
    }

    /// <summary>
    /// Also registers this view with GameModeManager and shows the extra life image.
    /// </summary>
    public void SetupInvasion()
    {
        GameModeManager.instance.AddUIReferences(this);
        otherLife.gameObject.SetActive(true);
        timerText.gameObject.SetActive(false);
        modeText.text = "P L A N E T";
        WorldTutorial.gameObject.SetActive(true);
        WorldTutorial.text = "Protect the planet from enemies that sip its life force";

    }

    public void SetupUnlimited()
    {
        timerText.gameObject.SetActive(false);
        modeText.text = "I N F I N I T E";
        WorldTutorial.gameObject.SetActive(true);
        WorldTutorial.text = "Destroy enemies to survive";
    }

    public void SetupInGame()
    {
        modeText.text = "L  I  F  E";
        timerText.gameObject.SetActive(false);
        WorldTutorial.gameObject.SetActive(true);
        WorldTutorial.text = "Destroy all enemies and Defeat the Boss";
    }

    /// <summary>
    /// Leaves the WorldTutorial text as it was.
    /// </summary>
    public void SetupTutorial()
    {
        modeText.text = "T U T O R I A L";
        timerText.gameObject.SetActive(false);
        WorldTutorial.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows or hides every life image; InGameState passes mortalMode.
    /// </summary>
    public void SetupPlayerLife(bool val)
    {
        foreach(Image im in lives)
        {
            im.gameObject.SetActive(val);
        }
    }

    /// <summary>
    /// Each image is made transparent first, so the fade starts from invisible.
    /// </summary>
    public void ActivateShipUI()
    {
        Color hideColor = new Color(1, 1, 1, 0);
        shipUI.color = hideColor;
        StartCoroutine(EnterAnim(shipUI));

        boostImg.color = hideColor;
        StartCoroutine(EnterAnim(boostImg));

        comboImg.color = hideColor;
        StartCoroutine(EnterAnim(comboImg));

        StartCoroutine(EnterTextAnim(WorldTutorial));
    }

    /// <summary>
    /// Adds 0.04 alpha per frame, about 25 frames in all, and forces RGB to white.
    /// </summary>
    IEnumerator EnterAnim(Image im)
    {
        float val = 0;
        while(val < 1.0f)
        {
            yield return new WaitForEndOfFrame();
            im.color = new Color(1, 1, 1, val);
            val += 0.04f;
        }
    }

    /// <summary>
    /// Never ends on its own. It fades alpha up by speed per frame (100 frames at 0.01), holds 2 s,
    /// fades down to about 0, waits 5 s and repeats, keeping the text's RGB.
    /// </summary>
    IEnumerator EnterTextAnim(Text tx, float speed = 0.01f)
    {
        while (true)
        {
            float val = 0;
            while (val < 1.0f)
            {
                yield return new WaitForEndOfFrame();
                tx.color = new Color(tx.color.r, tx.color.g, tx.color.b, val);
                val += speed;
            }
            yield return new WaitForSeconds(2f);

            val = 1;
            while (val >= 0.0f)
            {
                yield return new WaitForEndOfFrame();
                tx.color = new Color(tx.color.r, tx.color.g, tx.color.b, val);
                val -= speed;
            }
            yield return new WaitForSeconds(5f);

        }
    }
}
