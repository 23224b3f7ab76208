/*
 * Resets logging and the random seed, builds a scene, lets it run, and offers helpers that read
 * which side and material a tile shows.
 */
using UnityEngine;

/// <summary>Starts a scene through the example's builder and lets it settle.</summary>
static class TestScene
{
	public static void Start(string scene = SceneBuilder.Main, bool play = false)
	{
		UnityEngine.Debug.output = null;
		// A fixed seed makes random draws repeat from run to run.
		UnityEngine.Random.InitState(7);
		SceneBuilder.Start(scene);
		Engine.Frames(30);
		if (play) Player.Click("Play");
	}

	/// <summary>
	/// Side 0 reads mat3 and every other side reads mat1.
	/// </summary>
	public static Texture Side(int side) => (side == 0 ? Segmenting.I.mat3 : Segmenting.I.mat1).GetTexture("_SecondTex");
	public static Color Tint(int side) => (side == 0 ? Segmenting.I.mat3 : Segmenting.I.mat1).GetColor("_Color");
	public static bool ShowsSide0(GameObject tile) => tile.GetComponent<Sequin>().sides[0].activeSelf;
}
