/*
 * Builds a procedural mesh for one wedge-shaped helix segment and spawns a part prefab that
 * renders and collides with it. GenerateMesh lays out 18 vertices per angle unit, fills the shared
 * triangle buffer through AddTriangle, and maps UVs from a 512-pixel layout. It then rotates the
 * new object by the part's angle offset and takes the material and death flag from
 * BlockGenerator's settings for the part's type.
 */
using UnityEngine;

public class MeshGenerator : MonoBehaviour {

	public static MeshGenerator Instance;
	[Header("Part Height")]
	public float partHeight;

	[Header("Part Prefab")]
	public GameObject partPrefab;

	//~ TEMP
	private int[] triangles;
	/// <summary>
	/// Write cursor into triangles, shared with AddTriangle; GenerateMesh resets it to zero before
	/// each build.
	/// </summary>
	private int currentTriangleIndex;
	private float tempFloat;
	private int tempInt;
	//~ TEMP

	void Awake () {
		Instance = this;
	}

	void AddTriangle (int vertex1, int vertex2, int vertex3) {

		triangles[currentTriangleIndex] = vertex1;
		triangles[currentTriangleIndex + 1] = vertex2;
		triangles[currentTriangleIndex + 2] = vertex3;
		currentTriangleIndex += 3;

	}

	public GameObject GenerateMesh (Part part) {

		// For unit t, offsets 0–5 sit on the axis, 6–11 at angle t and 12–17 at angle t+1;
		// positions repeat so each face gets its own UVs and unshared, flat normals after
		// RecalculateNormals.
		int vertexCount = part.angleUnit * 18;
		Vector3[] vertices = new Vector3[vertexCount];
		Vector2[] uv = new Vector2[vertices.Length];

		for (int i = 0; i < vertexCount; i++) {

			if (i % 2 == 0)
				vertices[i].y = -partHeight / 2;
			else
				vertices[i].y = partHeight / 2;

			if (i % 18 >= 6) {
				// Integer division gives the unit index: i = 25 yields t = 1, so with anglePerUnit
				// 10 the vertex lies at 10° (20° for offsets 12–17) on a unit-radius circle.
				float angle = i / 18;
				if (i % 18 >= 12)
					angle += 1;
				angle *= BlockGenerator.Instance.anglePerUnit;
				vertices[i].x = Mathf.Cos(angle * Mathf.Deg2Rad);
				vertices[i].z = Mathf.Sin(angle * Mathf.Deg2Rad);
			}

			switch (i % 18) {
				case 0: uv[i] = new Vector2(256, 256);
					break;
				case 1: uv[i] = new Vector2(256, 256);
					break;
				case 2: uv[i] = new Vector2(510, 350);
					break;
				case 3: uv[i] = new Vector2(460, 350);
					break;
				case 4: uv[i] = new Vector2(510, 350);
					break;
				case 5: uv[i] = new Vector2(460, 350);
					break;
				// Cap vertices map onto a radius-200 circle around pixel (256,256) at 10° per unit
				// relative to angleOffsetUnit: unit 3 with offset 0 gives (429.2, 356) before
				// scaling.
				case 6: tempFloat = i / 18;
					tempFloat = (tempFloat - part.angleOffsetUnit) * 10;
					uv[i] = new Vector2(256 + Mathf.Cos(tempFloat * Mathf.Deg2Rad) * 200, 256 + Mathf.Sin(tempFloat * Mathf.Deg2Rad) * 200);
					break;
				case 7: tempFloat = i / 18;
					tempFloat = (tempFloat - part.angleOffsetUnit) * 10;
					uv[i] = new Vector2(256 + Mathf.Cos(tempFloat * Mathf.Deg2Rad) * 200, 256 + Mathf.Sin(tempFloat * Mathf.Deg2Rad) * 200);
					break;
				case 8: uv[i] = new Vector2(510, 150);
					break;
				case 9: uv[i] = new Vector2(460, 150);
					break;
				// Wall vertices run along a strip: u = unit − angleOffsetUnit maps u = −9 to x 256
				// and u = 0 to 512; below −18 it wraps by 18 onto the row at y 460–512 instead of
				// 0–52.
				case 10: tempFloat = i / 18;
					tempFloat = tempFloat - part.angleOffsetUnit;

					if (tempFloat < -18)
						uv[i] = new Vector2(256 + (((tempFloat + 18) + 9) / 9) * 256, 460);
					else
						uv[i] = new Vector2(256 + ((tempFloat + 9) / 9) * 256, 0);
					break;
				case 11: tempFloat = i / 18;
					tempFloat = tempFloat - part.angleOffsetUnit;

					if (tempFloat < -18)
						uv[i] = new Vector2(256 + (((tempFloat + 18) + 9) / 9) * 256, 512);
					else
						uv[i] = new Vector2(256 + ((tempFloat + 9) / 9) * 256, 52);
					break;
				case 12: tempFloat = i / 18 + 1;
					tempFloat = (tempFloat - part.angleOffsetUnit) * 10;
					uv[i] = new Vector2(256 + Mathf.Cos(tempFloat * Mathf.Deg2Rad) * 200, 256 + Mathf.Sin(tempFloat * Mathf.Deg2Rad) * 200);
					break;
				case 13: tempFloat = i / 18 + 1;
					tempFloat = (tempFloat - part.angleOffsetUnit) * 10;
					uv[i] = new Vector2(256 + Mathf.Cos(tempFloat * Mathf.Deg2Rad) * 200, 256 + Mathf.Sin(tempFloat * Mathf.Deg2Rad) * 200);
					break;
				case 14: uv[i] = new Vector2(510, 150);
					break;
				case 15: uv[i] = new Vector2(460, 150);
					break;
				case 16: tempFloat = i / 18 + 1;
					tempFloat = tempFloat - part.angleOffsetUnit;

					if (tempFloat <= -18)
						uv[i] = new Vector2(256 + (((tempFloat + 18) + 9) / 9) * 256, 460);
					else
						uv[i] = new Vector2(256 + ((tempFloat + 9) / 9) * 256, 0);
					break;
				case 17: tempFloat = i / 18 + 1;
					tempFloat = tempFloat - part.angleOffsetUnit;

					if (tempFloat <= -18)
						uv[i] = new Vector2(256 + (((tempFloat + 18) + 9) / 9) * 256, 512);
					else
						uv[i] = new Vector2(256 + ((tempFloat + 9) / 9) * 256, 52);
					break;
			}

			// Converts pixel coordinates to 0–1 texture space, e.g. (256,256) becomes (0.5,0.5).
			uv[i] = new Vector2(uv[i].x/512, uv[i].y/512);
		}

		int tCount = vertexCount / 18 + 1;
		int areaCount = (tCount - 1) * 8;
		currentTriangleIndex = 0;
		// Sized for eight triangles per unit, while the loops add four per unit plus four end-cap
		// triangles, so angleUnit must be at least 1.
		triangles = new int[areaCount * 3];
		for (int t = 0; t < tCount - 1; t++) {
			tempInt = 18*t;
			AddTriangle(0 + tempInt, 6 + tempInt, 12 + tempInt);
		}
		for (int t = 0; t < tCount - 1; t++) {
			tempInt = 18*t;
			AddTriangle(13 + tempInt, 7 + tempInt, 1 + tempInt);
		}
		for (int t = 0; t < tCount - 1; t++) {
			tempInt = 18*t;
			int v1 = 10 + tempInt, v2 = 11 + tempInt, v3 = 16 + tempInt, v4 = 17 + tempInt;
			AddTriangle(v1, v2, v3);
			AddTriangle(v2, v4, v3);
		}
		// Flat end walls: offsets 2,3 with 8,9 close the start at angle 0, and vertexCount−4/−3
		// with −14/−13 (offsets 14,15 and 4,5 of the last unit) close the far end.
		AddTriangle(2, 3, 8);
		AddTriangle(3, 9, 8);
		AddTriangle(vertexCount - 4, vertexCount - 3, vertexCount - 14);
		AddTriangle(vertexCount - 3, vertexCount - 13, vertexCount - 14);

		//~ GENERATE PART
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		mesh.RecalculateNormals();

		GameObject newPart = Instantiate(partPrefab);
		// Vertices are built from angle 0, so this Y rotation places the wedge at its offset.
		newPart.transform.Rotate(Vector3.up, part.angleOffsetUnit * BlockGenerator.Instance.anglePerUnit);
		newPart.GetComponent<MeshFilter>().mesh = mesh;
		newPart.GetComponent<HelixPart>().mc.transform.localScale = new Vector3(1, 1.02f, 1); //Увеличиваем Hit-Боксы
		newPart.GetComponent<HelixPart>().mc.transform.localPosition = new Vector3(0, 0, 0);
		newPart.GetComponent<HelixPart>().mc.sharedMesh = mesh;
		newPart.GetComponent<MeshRenderer>().material = BlockGenerator.Instance.typePart_Properties[part.typePartIndex].material;
		newPart.GetComponent<HelixPart>().isDeath = 
			( BlockGenerator.Instance.typePart_Properties[part.typePartIndex].typePart == TypePart.Death );

        return newPart;
	}
}
