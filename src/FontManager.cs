/*
 * Keeps the first FontManager as the global access point for a shared font; any later copy
 * destroys itself and its GameObject in Awake.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
	public Font SystemFont;

    private static FontManager _instance;

    public static FontManager Instance
	{
		get
		{
			return FontManager._instance;
		}
	}

	private void Awake()
	{
		if (FontManager._instance != null && FontManager._instance != this)
		{
			UnityEngine.Object.Destroy(this);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			FontManager._instance = this;
        }
    }
}
