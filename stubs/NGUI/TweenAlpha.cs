// Stand-in for the UI library's TweenAlpha: fades the alpha of the UIPanel or UIWidget on its object over game time.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
    public float from = 1f;
    public float to = 1f;
    public float duration = 1f;
    float elapsed;

    /// <summary>Fades the panel or widget on go from its current alpha to alpha over duration seconds.</summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween == null) tween = go.AddComponent<TweenAlpha>();
        tween.from = tween.value;
        tween.to = alpha;
        tween.duration = duration;
        tween.elapsed = 0f;
        tween.enabled = true;
        return tween;
    }

    /// <summary>The alpha of the panel on this object, else of its widget.</summary>
    public float value
    {
        get
        {
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null) return panel.alpha;
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.alpha : 1f;
        }
        set
        {
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null) panel.alpha = value;
            else
            {
                UIWidget widget = GetComponent<UIWidget>();
                if (widget != null) widget.alpha = value;
            }
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        value = Mathf.Lerp(from, to, t);
        if (t >= 1f) enabled = false;
    }
}
