// Stand-in for the UI library's TypewriterEffect: when enabled, types its UILabel's text a few characters a frame.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public float charsPerSecond = 20f;

    UILabel mLabel;
    string mFullText = "";
    string mShown;
    float mTime;

    void OnEnable()
    {
        mLabel = GetComponent<UILabel>();
        mFullText = mLabel != null ? mLabel.text : "";
        mTime = 0f;
        Show(0);
    }

    void OnDisable()
    {
        // Leaves the whole text on the label when typing is cut short.
        if (mLabel != null && mLabel.text == mShown) Show(mFullText.Length);
    }

    void Update()
    {
        if (mLabel == null)
        {
            enabled = false;
            return;
        }
        // Text set from outside while typing starts the typing over with it.
        if (mLabel.text != mShown)
        {
            mFullText = mLabel.text;
            mTime = 0f;
        }
        mTime += Time.deltaTime;
        int count = Mathf.Min(mFullText.Length, Mathf.FloorToInt(mTime * charsPerSecond));
        Show(count);
        if (count >= mFullText.Length) enabled = false;
    }

    void Show(int count)
    {
        mShown = mFullText.Substring(0, count);
        if (mLabel != null) mLabel.text = mShown;
    }
}
