/*
 * Extends JoyPad with a pressed flag kept in step with touch entry and release, bombs the player
 * on a double tap, boosts on an upward swipe, and reports shooting to the tutorial manager when
 * the player can shoot.
 */
using UnityEngine;

public class RotationPad2 : JoyPad {
    [HideInInspector]
    public bool isPressedrp;

    protected override void Initialize()
    {
        base.Initialize();
        // Starts from the base pad's isPressed so the flag matches the state after initialization.
        isPressedrp = isPressed;
    }

    protected override void OnEnteredEvent(TouchTI touch)
    {
        base.OnEnteredEvent(touch);
        isPressedrp = true;
    }

    protected override void OnMovedEvent(TouchTI touch)
    {
        base.OnMovedEvent(touch);
    }

    protected override void OnEndedEvent(TouchAbstractActionTI action)
    {
        base.OnEndedEvent(action);
        isPressedrp = false;
    }

    protected override void OnDoubleTap(TouchTI touch)
    {
        base.OnDoubleTap(touch);
        // double tap = bomb

        player.Bomb();
    }

    protected override void OnSwipeUp(TouchTI touch)
    {
        base.OnSwipeUp(touch);
        player.Boost();
    }

    protected override void CalculateDirection(TouchTI touch)
    {
        base.CalculateDirection(touch);

        if (player.canShoot)
        {
            tutorialManager.OnShootingUpdate();
        }
    }
}
