/*
 * Builds the main scene, runs one frame, and checks Segmenting's board: two equal layers of tiles
 * under def, each layer's materials on child 1 and child 0 of its tiles, a fixed 20 by 20 mini
 * board per layer, and the mask textures with their tiling.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoardTests
{
	/// <summary>
	/// Reads sharedMaterial because the material getter makes the renderer's own copy on first use,
	/// which would make the Assert.Same checks fail.
	/// </summary>
	static Material Face(Transform tile, int child) => tile.GetChild(child).GetComponent<Renderer>().sharedMaterial;

	[Fact]
	public void J1_BoardIsBuiltInTwoLayersWithFacesOnTheirMaterials()
	{
		SceneBuilder.Start();
		Engine.Frame();
		var seg = Segmenting.I;
		int rows = Mathf.RoundToInt(seg.cols * seg.aspect), layer = rows * seg.cols;
		var def = seg.def.transform.Cast<Transform>().ToList();
		Assert.Equal(2 * layer, def.Count);
		Assert.All(def.Take(layer), t => { Assert.Same(seg.mat1, Face(t, 1)); Assert.Same(seg.mat3, Face(t, 0)); });
		Assert.All(def.Skip(layer), t => { Assert.Same(seg.mat2, Face(t, 1)); Assert.Same(seg.mat4, Face(t, 0)); });
		// The second layer sits half a tile right of the first, covering its gaps.
		Assert.Equal(def[0].position.x + seg.scale / 2, def[layer].position.x, 3);
		// The mini board does not depend on cols: two layers of 20 by 20 give 800 children.
		Assert.Equal(2 * 20 * 20, seg.mini.transform.childCount);
		Assert.Same(seg.mask, seg.mat1.mainTexture);
		Assert.Same(seg.mask1, seg.mat3.mainTexture);
		Assert.Equal(rows, seg.mat1.mainTextureScale.y);
	}
}
