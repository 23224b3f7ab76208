// Small replacement for the painting add-on: it takes SetBrushColor, SetBrushSize and SetBaseTex
// (sent by SendMessage) and paints round strokes of that colour and size into the base texture
// where the player drags. The texture is stretched over paintArea, in screen pixels (the whole
// screen when its size is zero).
using UnityEngine;
using UnityEngine.EventSystems;

public class TexturePainter : MonoBehaviour, IPointerDownHandler, IDragHandler
{
	public Color brushColor = Color.black;
	public int brushSize = 10;
	public Texture2D baseTex;
	public Rect paintArea;
	Vector2 last;

	void SetBrushColor(Color color) => brushColor = color;
	void SetBrushSize(int size) => brushSize = size;
	void SetBaseTex(Texture2D tex) => baseTex = tex;

	public void OnPointerDown(PointerEventData data)
	{
		last = ToPixel(data.position);
		Dab(last);
		baseTex?.Apply();
	}

	public void OnDrag(PointerEventData data)
	{
		var next = ToPixel(data.position);
		float length = Vector3.Distance(last, next);
		int steps = (int)Mathf.Max(1f, length / Mathf.Max(1f, brushSize / 4f));
		for (int i = 1; i <= steps; i++) Dab(last + (Vector2)((Vector3)(next - last) * ((float)i / steps)));
		last = next;
		baseTex?.Apply();
	}

	Vector2 ToPixel(Vector2 screen)
	{
		var area = paintArea.width > 0 ? paintArea : new Rect(0, 0, Screen.width, Screen.height);
		return new Vector2((screen.x - area.x) / area.width * baseTex.width, (screen.y - area.y) / area.height * baseTex.height);
	}

	/// <summary>One round dab of brushSize pixels across.</summary>
	void Dab(Vector2 centre)
	{
		if (baseTex == null) return;
		float r = brushSize / 2f;
		for (int y = (int)(centre.y - r); y <= (int)(centre.y + r); y++)
		{
			for (int x = (int)(centre.x - r); x <= (int)(centre.x + r); x++)
			{
				if ((x - centre.x) * (x - centre.x) + (y - centre.y) * (y - centre.y) <= r * r) baseTex.SetPixel(x, y, brushColor);
			}
		}
	}
}
