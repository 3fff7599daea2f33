// Stand-in for the UI library's widgets and panel: UIWidget, UISprite, UILabel, UIPanel, which keep their colour, text and alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }

    [SerializeField] Type mType = Type.Simple;

    public virtual Type type
    {
        get { return mType; }
        set { mType = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
