/*
 * Draws many sprites of one image as a single mesh. Each image's AnimObjData holds flat vertex,
 * color and UV arrays with four entries per sprite slot, plus a stack of free slot numbers.
 * _addSpriteBuffer grows those arrays, by the first count on the first call and by the step count
 * after that, and pushes the new slots as free. _createSpriteMeshParams takes one slot per
 * animation layer, growing the buffer whenever the stack is empty, and gives each slot the six
 * triangle indices of its quad. destroy removes the root object made in the constructor.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// 多数のスプライトを画像ごとに一つのメッシュで描画するマネージャーの基底。
public class PMOneDrawMeshManagerBase
{
	/// 画像一枚分の描画オブジェクト
	public class AnimObjData
	{
		public RaAnimData animData{ get; set; }
		public GameObject gameObject{ get; set; }
		public MeshFilter meshFilter{ get; set; }
		public Vector3[] vertices{ get; set; }
		public Color[] colors{ get; set; }
		public Vector2[] UVs{ get; set; }
		public Stack<int> freeSpriteIndex{ get; set; }
	}

	/// スプライト一枚分。trianglesは頂点LT,RT,LB,RBへの6つのindex。
	public class SpriteMeshParam
	{
		public bool isEnable{ get; set; }
		public int spriteIndex{ get; set; }
		public int[] triangles{ get; set; }
	}

	/// レイヤー間のZ差
	protected const float Z_STEP = 0.01f;

	protected GameObject m_Body = null;
	private int m_AddSpriteNumFirst;
	private int m_AddSpriteNumStep;

	public PMOneDrawMeshManagerBase( string i_Name, float i_fZ, int i_AddSpriteNumFirst, int i_AddSpriteNumStep ){
		m_AddSpriteNumFirst = i_AddSpriteNumFirst;
		m_AddSpriteNumStep = i_AddSpriteNumStep;
		m_Body = new GameObject( i_Name );
		m_Body.transform.position = new Vector3( 0f, 0f, i_fZ );
	}

	/** スプライトのバッファを増やす。初回はFirst分、以降はStep分。
	*/
	protected void _addSpriteBuffer( AnimObjData io_Aod ){
		int oldNum = 0;
		int addNum = m_AddSpriteNumFirst;
		if( io_Aod.vertices != null ){
			// There are four vertices per sprite, so the old slot count is the length over four.
			oldNum = io_Aod.vertices.Length / 4;
			addNum = m_AddSpriteNumStep;
		}
		if( io_Aod.freeSpriteIndex == null ){
			io_Aod.freeSpriteIndex = new Stack<int>();
		}

		// For example, 20 old slots and a step of 10 give length 120 and add slots 20 to 29.
		int length = ( oldNum + addNum ) * 4;
		Vector3[] vertices = new Vector3[ length ];
		Color[] colors = new Color[ length ];
		Vector2[] uvs = new Vector2[ length ];
		if( oldNum > 0 ){
			// Existing slots keep their corners, colors and UVs; new ones start at default
			// positions and UVs.
			Array.Copy( io_Aod.vertices, vertices, oldNum * 4 );
			Array.Copy( io_Aod.colors, colors, oldNum * 4 );
			Array.Copy( io_Aod.UVs, uvs, oldNum * 4 );
		}
		for( int i = oldNum * 4; i < length; i++ ){
			// New slots start opaque white, so a sprite's alpha is 1 until it is set.
			colors[ i ] = new Color( 1f, 1f, 1f, 1f );
		}
		// 小さいindexから使われるように積む。
		for( int i = oldNum + addNum - 1; i >= oldNum; i-- ){
			io_Aod.freeSpriteIndex.Push( i );
		}

		io_Aod.vertices = vertices;
		io_Aod.colors = colors;
		io_Aod.UVs = uvs;
	}

	/** アニメデータのレイヤー数分のスプライトを空きから確保する。
	*/
	protected SpriteMeshParam[] _createSpriteMeshParams( AnimObjData io_Aod ){
		int layerNum = 0;
		foreach( RaAnimData.AnimSeq seq in io_Aod.animData.seqDataMap.Values ){
			// Every sequence's layers must fit, so the layer count is the longest frameList; an
			// empty seqDataMap gives 0 and an empty result.
			layerNum = Math.Max( layerNum, seq.frameList.Length );
		}

		SpriteMeshParam[] result = new SpriteMeshParam[ layerNum ];
		for( int i = 0; i < layerNum; i++ ){
			// Checked before each Pop, so the buffer can grow partway through the loop.
			if( io_Aod.freeSpriteIndex.Count == 0 ){
				_addSpriteBuffer( io_Aod );
			}
			SpriteMeshParam smp = new SpriteMeshParam();
			smp.isEnable = false;
			smp.spriteIndex = io_Aod.freeSpriteIndex.Pop();
			int v = smp.spriteIndex * 4;
			// Two triangles, LT-RT-LB and LB-RT-RB; slot 1 gives 4,5,6,6,5,7.
			smp.triangles = new int[]{ v, v + 1, v + 2, v + 2, v + 1, v + 3 };
			result[ i ] = smp;
		}
		return result;
	}

	/** 削除
	*/
	public virtual void destroy(){
		if( m_Body != null ){
			// Set to null so that a second destroy does nothing.
			UnityEngine.Object.Destroy( m_Body );
			m_Body = null;
		}
	}
}
