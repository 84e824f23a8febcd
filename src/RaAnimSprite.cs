/*
 * Wraps a GameObject that draws animation data. The constructor makes the object, initialize
 * stores the two optional callbacks and sets the Z, and addAnim gives the object a new mesh, a
 * MeshRenderer and a material built from the given shader and texture. No code in this class calls
 * onPlayEnd or onEvent.
 */
using UnityEngine;

/// アニメデータを一つのメッシュで描画するスプライト。
public class RaAnimSprite
{
	public delegate void callbackPlayEnd( RaAnimSprite i_Sprite );
	public delegate void callbackEvent( RaAnimSprite i_Sprite );

	public GameObject gameObject{ get; set; }
	public RaAnimData animData{ get; set; }
	public callbackPlayEnd onPlayEnd{ get; set; }
	public callbackEvent onEvent{ get; set; }

	public RaAnimSprite( string i_Name ){
		gameObject = new GameObject( i_Name );
	}

	/** 初期化。
	* \param i_callbackPlayEnd アニメ再生終了時の通知先。null可。
	* \param i_callbackEvent 描画時イベントの通知先。null可。
	* \param i_fZ Z座標。
	*/
	public void initialize( callbackPlayEnd i_callbackPlayEnd, callbackEvent i_callbackEvent, float i_fZ ){
		onPlayEnd = i_callbackPlayEnd;
		onEvent = i_callbackEvent;
		// Replaces the whole position, so X and Y go back to 0.
		gameObject.transform.position = new Vector3( 0f, 0f, i_fZ );
	}

	/** メッシュとマテリアルを作ってアニメデータを持つ。
	*/
	public void addAnim( Shader i_Shader, RaAnimData i_AnimData, Texture i_Texture ){
		animData = i_AnimData;
		MeshFilter meshFilter = (MeshFilter)gameObject.AddComponent( typeof(MeshFilter) );
		meshFilter.sharedMesh = new Mesh();
		meshFilter.sharedMesh.name = gameObject.name;
		gameObject.AddComponent( typeof(MeshRenderer) );

		Material mate = new Material( i_Shader );
		mate.mainTexture = i_Texture;
		// renderer looks up the MeshRenderer added just above, so this line must come after that
		// AddComponent.
		gameObject.renderer.material = mate;
	}
}
