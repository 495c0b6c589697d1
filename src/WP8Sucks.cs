/*
 * Holds sprite arrays as serialized fields, but Awake destroys the whole game object at once, so
 * it never outlives its own Awake.
 */
using UnityEngine;

public class WP8Sucks : MonoBehaviour {
    public Sprite[] bombExplosion;
    public Sprite[] explosion1;
    public Sprite[] explosion2;
    public Sprite[] explosion3;
    public Sprite[] playerExplosion;
    public Sprite[] hitbox;
    public Sprite[] shieldAnimation;
    public Sprite[] shieldHit;
    public Sprite[] laserAnimation;

    void Awake() {
        DestroyImmediate(gameObject);
    }

}
