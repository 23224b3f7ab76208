/*
 * Starts the helix scene and checks its generators directly. BlockGenerator builds rings for the
 * first, middle and last positions and keeps back-to-back chance ranges. MeshGenerator builds one
 * part's mesh and its rotation. ColorsSettings applies a theme to the part materials and the
 * background, falling back to a random theme for a bad index.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HelixRulesTests
{
	[Fact]
	public void RingsFillTheCircleTheFirstStartsWithAGapAndTheLastWithAFloor()
	{
		TestScene.Start(SceneBuilder.Helix);
		var gen = BlockGenerator.Instance;
		foreach (var pos in new[] { PositionInfo.First, PositionInfo.Middle, PositionInfo.Last })
		{
			// The chances 1, 2 and 1 are for the three part types.
			var block = gen.GenerateBlock(new[] { 1f, 2f, 1f }, pos).GetComponent<HelixBlock>();
			Assert.Equal(pos == PositionInfo.Last, block.isLast);
			// Empty parts get no mesh; a ring is 24 units of 15°, and all but the last open on a gap.
			int units = block.partsInBlock.Sum(p => p.GetComponent<MeshFilter>().mesh.vertices.Length / 18);
			// A ring that is not the last leaves at least type 0's minAngleUnit open as its gap.
			Assert.True(units <= (pos == PositionInfo.Last ? 24 : 24 - gen.typePart_Properties[0].minAngleUnit));
			// The last ring's first part takes type 1's material, its floor.
			if (pos == PositionInfo.Last) Assert.Same(gen.typePart_Properties[1].material, block.partsInBlock[0].mr.sharedMaterial);
			if (pos == PositionInfo.First) Assert.Equal(150f, block.transform.localEulerAngles.y, 1);
		}
	}

	[Fact]
	public void ChanceRangesAreBackToBackAndTheRepeatedTypeKeepsThirtyPercent()
	{
		TestScene.Start(SceneBuilder.Helix);
		var gen = BlockGenerator.Instance;
		var chance = new[] { 1f, 2f, 1f };
		gen.GenerateBlock(chance, PositionInfo.Middle);
		var ranges = gen.chanceValues;
		Assert.Equal(0f, ranges[0].minValue);
		// Each range starts where the one before ends, so with chances 1, 2, 1 and type 1 drawn
		// before, the ranges would be [0, 1], [1, 1.6] and [1.6, 2.6].
		for (int i = 1; i < 3; i++) Assert.Equal(ranges[i - 1].maxValue, ranges[i].minValue, 4);
		var widths = ranges.Select(r => r.maxValue - r.minValue).ToArray();
		// Exactly one type, the one drawn before, keeps 30% of its chance.
		Assert.Single(Enumerable.Range(0, 3), i => System.Math.Abs(widths[i] - chance[i] * 0.3f) < 1e-4);
		Assert.Equal(2, Enumerable.Range(0, 3).Count(i => System.Math.Abs(widths[i] - chance[i]) < 1e-4));
	}

	[Fact]
	public void APartMeshHas18VerticesAUnitOnTheRingAndRoomFor8TrianglesAUnit()
	{
		TestScene.Start(SceneBuilder.Helix);
		// A Death part 3 units long, starting 10 units round the ring, of type index 2.
		var part = MeshGenerator.Instance.GenerateMesh(new Part { angleUnit = 3, angleOffsetUnit = 10, typePartIndex = 2, typePart = TypePart.Death });
		var mesh = part.GetComponent<MeshFilter>().mesh;
		// 3 units × 18 vertices = 54.
		Assert.Equal(54, mesh.vertices.Length);
		// 3 units × 8 triangles × 3 indices = 72 slots.
		Assert.Equal(3 * 8 * 3, mesh.triangles.Length);
		// Every vertex lies at y = ±0.15, the top or bottom face of the part.
		Assert.All(mesh.vertices, v => Assert.Equal(0.15f, Mathf.Abs(v.y), 4));
		// Vertex 6 lies on the unit-radius ring in the xz plane.
		Assert.Equal(1f, new Vector3(mesh.vertices[6].x, 0, mesh.vertices[6].z).magnitude, 4);
		Assert.Equal(0f, mesh.vertices[0].x);
		// The last unit ends at 3 × 15°.
		Assert.Equal(Mathf.Cos(45 * Mathf.Deg2Rad), mesh.vertices[53].x, 4);
		Assert.True(part.GetComponent<HelixPart>().isDeath);
		Assert.Same(mesh, part.GetComponent<HelixPart>().mc.sharedMesh);
		// The start of 10 units turns the part 10 × 15° = 150° about y.
		Assert.Equal(150f, part.transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void AThemeIndexPastTheEndTakesARandomTheme()
	{
		TestScene.Start(SceneBuilder.Helix);
		var colors = ColorsSettings.Instance;
		// Theme 0 sets type 1's color, gives type 2 the theme's death material and colors the
		// background gradient.
		colors.SetSettings(0);
		Assert.Equal(colors.colorSettings[0].basicPartColor, BlockGenerator.Instance.typePart_Properties[1].material.color);
		Assert.Same(colors.colorSettings[0].deathMaterial, BlockGenerator.Instance.typePart_Properties[2].material);
		Assert.Equal(colors.colorSettings[0].backgroudGradientColorBottom, colors.backgroundGradientUI.gradientBottom);
		// Index 5 is past the end of the theme list: one of the listed themes is taken and an
		// error is logged.
		colors.SetSettings(5);
		Assert.Contains(colors.currentColorSettings, colors.colorSettings);
		Assert.Contains("error: Wrong Color Index", UnityEngine.Debug.messages);
	}
}
