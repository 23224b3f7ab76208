/*
 * Sprite marker that takes a random sprite and yaw on Start; ChangeColor tints its renderer.
 */
using UnityEngine;

public class Blot: MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite[] blotSprites;

    void Start ()
    {
        spriteRenderer.sprite = blotSprites[Random.Range(0, blotSprites.Length)];
        transform.Rotate(Vector3.up, Random.Range(0f, 360f));
    }

    public void ChangeColor(Color _clr)
    {
        spriteRenderer.color = _clr;
    }
}
