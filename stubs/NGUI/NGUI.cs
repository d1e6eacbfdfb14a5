// Stand-in for the NGUI user-interface library: widgets, labels, sprites, the UI camera and the
// alpha and position tweens, with the members that the game's scripts call. Tweens run over frames.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Pivot pivot = Pivot.Center;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UIBasicSprite : UIWidget
{
}

public class UISpriteData
{
    public string name;
}

public class UISprite : UIBasicSprite
{
    public string spriteName;

    public UISpriteData GetAtlasSprite()
    {
        return new UISpriteData { name = spriteName };
    }
}

public static class UICamera
{
    public static Camera mainCamera
    {
        get { return Camera.main; }
    }
}

// Moves its factor from 0 to 1 (forward) or back to 0 (reverse) over duration seconds.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float factor { get; private set; }
    private int direction;

    public void PlayForward()
    {
        direction = 1;
    }

    public void PlayReverse()
    {
        direction = -1;
    }

    private void Update()
    {
        if (direction == 0) return;
        factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
        if (factor == 0 || factor == 1) direction = 0;
        Apply(factor);
    }

    protected abstract void Apply(float t);
}

// On the object's widget, or else on its sprite.
public class TweenAlpha : UITweener
{
    public float from = 0f;
    public float to = 1f;

    protected override void Apply(float t)
    {
        float value = from + (to - from) * t;
        UIWidget widget = GetComponent<UIWidget>();
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (widget != null) widget.alpha = value;
        else if (sprite != null) sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float t)
    {
        transform.localPosition = from + (to - from) * t;
    }
}
