// Stand-in for the NGUI widget kit: widgets keep their text, colour and size; tweens animate their value
// between from and to on unscaled time. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    private Color _color = Color.white;

    public Color color { get { return this._color; } set { this._color = value; } }

    public float alpha
    {
        get { return this._color.a; }
        set { this._color.a = value; }
    }

    /// <summary>
    /// Empty in this stub, whereas NGUI marks the widget so that it is rebuilt and redrawn.
    /// </summary>
    public void SetDirty() { }
}

public class UILabel : UIWidget
{
    private string _text = string.Empty;

    public string text { get { return this._text; } set { this._text = value; } }
    public int fontSize = 20;
    public Font trueTypeFont { get; set; }

    /// <summary>The printed width: half a font size per character.</summary>
    public int width { get { return this._text.Length * this.fontSize / 2; } }
}

public class UITexture : UIWidget
{
    public Texture2D mainTexture { get; set; }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

/// <summary>Animates from its start (factor 0) to its end (factor 1), or back when played in reverse,
/// after its delay; turns itself off when it gets there.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;

    private float _factor;
    private float _wait;
    private int _direction;

    public float tweenFactor { get { return this._factor; } set { this._factor = Mathf.Clamp01(value); } }

    public void PlayForward()
    {
        this.Play(1);
    }

    public void PlayReverse()
    {
        this.Play(-1);
    }

    private void Play(int direction)
    {
        this._direction = direction;
        this._wait = this.delay;
        this.enabled = true;
    }

    private void Update()
    {
        if (this._direction == 0) { return; }
        this._wait -= Time.unscaledDeltaTime;
        if (this._wait > 0f) { return; }
        this._factor = this.duration <= 0f ? (this._direction > 0 ? 1f : 0f) : Mathf.Clamp01(this._factor + this._direction * Time.unscaledDeltaTime / this.duration);
        bool finished = this._direction > 0 ? this._factor >= 1f : this._factor <= 0f;
        this.Sample(this._factor, finished);
        if (finished)
        {
            this._direction = 0;
            this.enabled = false;
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        // The factor reaches OnUpdate unshaped and isFinished is not used here. NGUI first passes
        // the factor through the tweener's easing method and animation curve.
        this.OnUpdate(Mathf.Clamp01(factor));
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        this.transform.localPosition = this.from + (this.to - this.from) * factor;
    }
}

public class TweenAlpha : UITweener
{
    public float from;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        this.GetComponent<UIWidget>().alpha = Mathf.Lerp(this.from, this.to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        this.GetComponent<UIWidget>().color = Color.Lerp(this.from, this.to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        this.transform.localScale = this.from + (this.to - this.from) * factor;
    }
}
