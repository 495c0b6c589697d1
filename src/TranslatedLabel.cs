/*
 * Fits a translated NGUI label to the device language and to an optional width limit. Awake caches
 * the UILabel and a base font size. For DIRTY_LANGS it switches to FontManager's system font, and
 * for BIG_LANGS it shrinks the base size. OnEnable looks up labelRes in TextManager.translate and
 * passes the result to setLabel. setLabel restores the base size, sets the text and scales the
 * font down when the measured width exceeds maxWidth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TranslatedLabel : MonoBehaviour {
    public string labelRes;

    public int maxWidth;
    public bool upperCase;

    private UILabel _label;

    private int _fontSize;

    private bool _inited;
	
    /// <summary>
    /// Languages for which Awake swaps in FontManager's SystemFont. isDirtyLang exposes the same
    /// test to other code.
    /// </summary>
    public static readonly List<SystemLanguage> DIRTY_LANGS = new List<SystemLanguage> { SystemLanguage.Czech,
                                                                    SystemLanguage.Hungarian,
                                                                    SystemLanguage.Japanese,
                                                                    SystemLanguage.Polish,
                                                                    SystemLanguage.Romanian,
                                                                    SystemLanguage.Russian,
                                                                    SystemLanguage.Slovak,
                                                                    SystemLanguage.Turkish,
                                                                    SystemLanguage.Vietnamese,
                                                                    SystemLanguage.Chinese,
                                                                    SystemLanguage.ChineseSimplified,
                                                                    SystemLanguage.ChineseTraditional,
                                                                    SystemLanguage.Korean};

    /// <summary>
    /// Languages that get the 0.8 base-size reduction. The list is DIRTY_LANGS plus Greek, so Greek
    /// keeps the label's own font but still shrinks.
    /// </summary>
    public static readonly List<SystemLanguage> BIG_LANGS = new List<SystemLanguage> { SystemLanguage.Czech,
                                                                    SystemLanguage.Greek,
                                                                    SystemLanguage.Hungarian,
                                                                    SystemLanguage.Japanese,
                                                                    SystemLanguage.Polish,
                                                                    SystemLanguage.Romanian,
                                                                    SystemLanguage.Russian,
                                                                    SystemLanguage.Slovak,
                                                                    SystemLanguage.Turkish,
                                                                    SystemLanguage.Vietnamese,
                                                                    SystemLanguage.Chinese,
                                                                    SystemLanguage.ChineseSimplified,
                                                                    SystemLanguage.ChineseTraditional,
                                                                    SystemLanguage.Korean};

    private void Awake() {
        // setLabel may have run this already; a second pass would shrink the base size again.
        if (_inited) { return; }
        _label = GetComponent<UILabel>();
		if(_label==null){ return; }
        // _fontSize is the base size that setLabel and clear restore before each fit, so repeated
        // fits never compound.
        _fontSize = _label.fontSize;
        if ( DIRTY_LANGS.Contains(Application.systemLanguage) ) {
            _label.trueTypeFont = FontManager.Instance.SystemFont;
        }
        // Dans la mesure du possible, on réduit un peu la taille du font pour laisser à la traduction le temps d'être plus longue.
        if ( BIG_LANGS.Contains(Application.systemLanguage) ) {
            // The cast truncates. A 31-point label becomes 24, since 31 * 0.8 = 24.8.
            _fontSize = (int)(_fontSize * 0.8f);
        }
        _inited = true;
        _label.SetDirty();
    }

    private void OnEnable() {
        // Runs on every enable, so the text is looked up again each time the object is shown.
        setLabelRes(labelRes);
    }

    public float width {
        get { return _label.width; }
    }

    public void setLabelRes(string res) {
        // An empty key leaves the current text unchanged.
        if (res==string.Empty) { return; }
        res = TextManager.translate[res];
        setLabel(res);
    }

    public void setLabel(string text) {
        // Lets callers set text before Unity has run Awake; the _inited guard then stops that
        // later Awake from shrinking the size again.
        if (_label == null) { Awake(); }
		if (upperCase) { text = text.ToUpper();}
        _label.fontSize = _fontSize;
        _label.text = text;
        // A maxWidth of zero or less turns off fitting.
        if ( maxWidth<=0 ) { return; }
        int width = _label.width;
        if ( width > maxWidth ) {
            // The font shrinks by the overshoot ratio. With a base of 30, maxWidth 200 and a
            // measured width of 250, the new size is 30 * 0.8 = 24.
            _label.fontSize = (int)(_fontSize * ((float)maxWidth / width));
        }
    }

    public void clear() {
        if (_label == null) { Awake(); }
        _label.fontSize = _fontSize;
        _label.text = string.Empty;
    }

    public static bool isDirtyLang() {
        return DIRTY_LANGS.Contains(Application.systemLanguage);
    }
}
