/*
 * Holds the sprite array SelectGenerator reads for button icons.
 */
using UnityEngine;

public class SelectSpritesHelper : MonoBehaviour
{

    public Sprite[] itemsSprites;
}
