// Stand-in for NGUI's widgets and panel (Asset Store UI package, not available here): no drawing; each
// holds the values the game sets and reads. UILabel keeps the game's own fields _IsFirstWrite and _DefaultSize.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;

    public float alpha
    {
        get => color.a;
        set => color.a = value;
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont bitmapFont;
    public int fontSize = 16;
    public int spacingY;

    // the game's own fields: the size first read from the label, kept across language changes
    public bool _IsFirstWrite;
    public int _DefaultSize;

    // the size the label was made with (the game reads it before changing fontSize)
    public int defaultFontSize => fontSize;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIFont : MonoBehaviour { }
