/*
 * Builds an image "num" whose "hit" sequence has a hidden layer and a shown 3x2 quad, and
 * initializes PMNumberManager with it. The tests check the merged mesh: which slots get triangles,
 * where the corners land, and the Z, alpha and inset UVs. They also check how the buffer grows and
 * is reused after removeAll, that destroy removes the objects, and that an effect sprite gets the
 * image's shader, texture and single sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NumberTests
{
	private Shader shader = new Shader();
	private Texture texture = new Texture();

	// "hit": 2 layers; layer 0 hidden, layer 1 a 3x2 quad with its top at y = -2.
	private PMNumberManager Setup()
	{
		RaAnimData.FrameParamMesh hidden = new RaAnimData.FrameParamMesh();
		RaAnimData.FrameParamMesh quad = new RaAnimData.FrameParamMesh {
			isEnable = true,
			vertexLT = new Vector2(0f, -2f), vertexRT = new Vector2(3f, -2f),
			vertexLB = new Vector2(0f, 0f), vertexRB = new Vector2(3f, 0f),
			beginU = 0.25f, endU = 0.5f, beginV = 0f, endV = 0.5f, alpha = 0.5f,
		};
		RaAnimData data = new RaAnimData();
		data.seqDataMap.Add("hit", new RaAnimData.AnimSeq {
			frameList = new Dictionary<int, RaAnimData.FrameParamBase>[] {
				new Dictionary<int, RaAnimData.FrameParamBase> { { 1, hidden } },
				new Dictionary<int, RaAnimData.FrameParamBase> { { 1, quad } },
			}
		});
		PMNumberManager.initialize(5f, new List<PMNumberManager.InitParam> {
			new PMNumberManager.InitParam { name = "num", animData = data, shader = shader, texture = texture }
		});
		return PMNumberManager.getInstance();
	}

	private static Mesh ImageMesh()
	{
		// The image's mesh object is named "_" plus the image name.
		return GameObject.Find("_num").GetComponent<MeshFilter>().sharedMesh;
	}

	private static float[] Quad(Mesh mesh, int sprite)
	{
		Vector3[] v = mesh.vertices;
		int i = sprite * 4;
		// The corners come in LT, RT, LB, RB order, x before y.
		return new float[] { v[i].x, v[i].y, v[i + 1].x, v[i + 1].y, v[i + 2].x, v[i + 2].y, v[i + 3].x, v[i + 3].y };
	}

	[Fact]
	public void AddedEffectsAreDrawnIntoTheImageMesh()
	{
		PMNumberManager manager = Setup();
		// The three effects go to the same point: the first plain, the second with the first flag
		// set, the third with the second flag set.
		Assert.True(manager.add("hit", new Vector2(100f, 50f), 3f, 2f));
		Assert.True(manager.add("hit", new Vector2(100f, 50f), 3f, 2f, true, false, false));
		Assert.True(manager.add("hit", new Vector2(100f, 50f), 3f, 2f, false, true, false));
		// An unknown sequence name gives false and adds nothing.
		Assert.False(manager.add("miss", new Vector2(0f, 0f), 0f, 1f));
		manager.update(0.1f);

		Mesh mesh = ImageMesh();
		// Sprite 1 of each effect is its shown layer; the hidden layer gives no triangles.
		Assert.Equal(new int[] { 4, 5, 6, 6, 5, 7, 12, 13, 14, 14, 13, 15, 20, 21, 22, 22, 21, 23 }, mesh.triangles);
		// Each corner is scaled by 2, has y negated and is added to (100, 50): RT (3, -2) becomes
		// (106, 54).
		Assert.Equal(new float[] { 100, 54, 106, 54, 100, 50, 106, 50 }, Quad(mesh, 1));
		// With the first flag, the quad ends at x 100 instead of starting there.
		Assert.Equal(new float[] { 94, 54, 100, 54, 94, 50, 100, 50 }, Quad(mesh, 3));
		// With the second flag, the quad runs from y 50 down to 46 instead of from 50 up to 54.
		Assert.Equal(new float[] { 100, 50, 106, 50, 100, 46, 106, 46 }, Quad(mesh, 5));
		// The shown layer, layer 1, sits one Z_STEP under the given 3.
		Assert.Equal(3f - 0.01f, mesh.vertices[4].z, 5);
		Assert.Equal(0.5f, mesh.colors[4].a);
		// UVs are inset by 0.001 and V is flipped: LT gets (0.25 + 0.001, 1 - 0 - 0.001), and RB
		// gets (0.5 - 0.001, 1 - 0.5 + 0.001).
		Assert.Equal(0.251f, mesh.uv[4].x, 5);
		Assert.Equal(0.999f, mesh.uv[4].y, 5);
		Assert.Equal(0.499f, mesh.uv[7].x, 5);
		Assert.Equal(0.501f, mesh.uv[7].y, 5);
	}

	[Fact]
	public void BufferGrowsAndRemoveAllFreesTheSprites()
	{
		PMNumberManager manager = Setup();
		for (int i = 0; i < 26; i++)
		{
			manager.add("hit", new Vector2(0f, 0f), 0f, 1f);
		}
		manager.update(0f);
		// 26 effects of two layers need 52 slots, and the buffer has grown to 70.
		Assert.Equal(70 * 4, ImageMesh().vertices.Length);

		manager.removeAll();
		manager.update(0f);
		Assert.Empty(ImageMesh().triangles);
		for (int i = 0; i < 35; i++)
		{
			manager.add("hit", new Vector2(0f, 0f), 0f, 1f);
		}
		manager.update(0f);
		// removeAll freed every slot, so 35 effects (70 slots) fit with no growth, and their 35
		// shown layers give 210 indices.
		Assert.Equal(70 * 4, ImageMesh().vertices.Length);
		Assert.Equal(35 * 6, ImageMesh().triangles.Length);
	}

	[Fact]
	public void DestroyRemovesTheObjects()
	{
		PMNumberManager manager = Setup();
		// The manager's root object is named "PMNumberManager", and destroy also removes the
		// image's "_num" object.
		Assert.NotNull(GameObject.Find("PMNumberManager"));
		manager.destroy();
		Assert.Null(GameObject.Find("PMNumberManager"));
		Assert.Null(GameObject.Find("_num"));
	}

	[Fact]
	public void EffectSpriteTakesTheImagesShaderAndTexture()
	{
		PMNumberManager manager = Setup();
		// The sprite gets only the named sequence; an unknown name gives null.
		RaAnimSprite sprite = manager.createEffectSprite("hit", "spr", null, null, 2f);
		Material mate = sprite.gameObject.renderer.material;
		Assert.Same(shader, mate.shader);
		Assert.Same(texture, mate.mainTexture);
		Assert.Equal("hit", Assert.Single(sprite.animData.seqDataMap.Keys));
		Assert.Null(manager.createEffectSprite("miss", "spr", null, null, 2f));
	}
}
