/*
 * Replaces its SpriteRenderer's sprite with the entry at the given color index.
 */
using UnityEngine;

public class PirateSprite : MonoBehaviour
{
    public Sprite[] sprites;

    public void SetColorSp(int _colorInt)
    {
        GetComponent<SpriteRenderer>().sprite = sprites[_colorInt];
    }
}
