/*
 * Draws many sprite animations through one mesh per image, managed by a single static instance
 * that initialize builds. Each image gets a GameObject with its own mesh and material, parented
 * under the base class body, and a list of running effects keyed by the same name. add finds the
 * first image whose animation data holds the requested sequence, reserves one sprite quad per
 * layer and writes its vertices. Each update rewrites the vertex, UV and alpha slots of every
 * effect, then rebuilds each image's triangle list from the enabled quads. removeAll returns the
 * slots to each image's free stack and empties the triangles.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PMNumberManager : PMOneDrawMeshManagerBase
{
	/// <summary>
	/// Setup for one image: name becomes the key in both dictionaries and the base of the
	/// GameObject name, animData supplies the sequences, and shader and texture build its material.
	/// </summary>
	public class InitParam
	{
		public string name{ get; set; }
		public RaAnimData animData{ get; set; }
		public Shader shader{ get; set; }
		public Texture texture{ get; set; }
	}

	/// <summary>
	/// State of one running effect. spmParam holds one sprite quad per layer of seq, in the same
	/// order as seq.frameList. refAnimObj is the image whose shared vertex, UV and color arrays
	/// those quads write into.
	/// </summary>
	private class EffPlayerParam
	{
		public SpriteMeshParam[] spmParam{ get; set; }
		public AnimObjData refAnimObj{ get; set; }
		public RaAnimData.AnimSeq seq{ get; set; }
		public int frame{ get; set; }
		public float timeBuf{ get; set; }
		public Vector2 basePos{ get; set; }
		public float offsetZ{ get; set; }
		public bool isFlipX{ get; set; }
		public bool isFlipY{ get; set; }
		public bool isUVReverse{ get; set; }
		public bool isRemove{ get; set; }
		public float scale{ get; set; }
	}

	private class PlayerParam
	{
		public List<EffPlayerParam> effect{ get; set; }
	}

	/// <summary>
	/// Both counts are used only as arguments to the base constructor.
	/// </summary>
	private const int ADD_SPRITE_NUM_FIRST = 50;
	private const int ADD_SPRITE_NUM_STEP = 20;
	private static PMNumberManager m_Instance = null;
	/// <summary>
	/// Running effects per image, keyed by the same names as m_AnimObjData. The constructor creates
	/// an empty list for every image, so a lookup by image name finds a list for as long as the
	/// instance lives.
	/// </summary>
	private Dictionary<string, List<EffPlayerParam>> m_PLayerList = null;  ///< key = Animation名
	private Dictionary<string, AnimObjData> m_AnimObjData = null;  /// key = 画像名

	/// <summary>
	/// Runs only from initialize. Each image's sprite buffer is set up through the base class, and
	/// its GameObject is moved onto m_Body and parented to it, so its mesh coordinates are relative
	/// to the body's position.
	/// </summary>
	private PMNumberManager( float i_fZ, Dictionary<string, AnimObjData> i_AnimObjData  ) : base("PMNumberManager", i_fZ, ADD_SPRITE_NUM_FIRST, ADD_SPRITE_NUM_STEP  ){
		m_PLayerList = new Dictionary<string, List<EffPlayerParam>>();
		m_AnimObjData = i_AnimObjData;
		foreach( KeyValuePair<string,AnimObjData> elem in m_AnimObjData ){
			_addSpriteBuffer( elem.Value );
			GameObject gobj = elem.Value.gameObject;

			gobj.transform.position = m_Body.transform.position;
			gobj.transform.parent = m_Body.transform;

			m_PLayerList.Add( elem.Key, new List<EffPlayerParam>() );
		}
	}

	~PMNumberManager(){
	}

	/** アニメデータの名称から、アニメデータ（描画オブジェクト）本体と紐づけられているエフェクトプレイヤーのリストを探す。
	* \param o_AnimObjData	発見したアニメデータのアドレス（描画オブジェクトのアドレス）。
	* \param o_PlayerParam	アニメデータに紐づいているプレイヤーデータ。
	* \param  i_AnimKey	アニメデータの名称。
	* \return	アニメデータ（描画オブジェクト）と紐づいているエフェクトプレイヤーのリストを持っている＝発見した、ならtrue。
		*/
	private bool _findAnimPlayerParamList( out AnimObjData o_AnimObjData, out List<EffPlayerParam> o_PlayerParam, string i_AnimKey ){
		bool isFound = false;
		o_AnimObjData = null;
		o_PlayerParam = null;

		// Dictionary order decides which image wins when several hold the same sequence name. The
		// loop stops at the first match even if the list lookup for that image fails.
		foreach( KeyValuePair<string,AnimObjData> elem in m_AnimObjData){
			AnimObjData aobj = elem.Value;
			RaAnimData rad = aobj.animData;
			RaAnimData.AnimSeq seq = rad.getSeqData( i_AnimKey );

			if (seq != null) {
				isFound = m_PLayerList.TryGetValue (elem.Key, out o_PlayerParam);
				if (isFound) {
					o_AnimObjData = aobj;
				}
				break;
			}
		}
		return isFound;
	}


	/** コマを更新する。
		* \param  io_EffPlayerParam	更新するオブジェクト。
		*/
	private void _updateFrame( EffPlayerParam io_EffPlayerParam ){
		EffPlayerParam epp = io_EffPlayerParam;
		Vector2 pos = epp.basePos;
		AnimObjData aobj = epp.refAnimObj;
		Vector3[] vertices = aobj.vertices;
		Color[] colors = aobj.colors;
		Vector2[] uvs = aobj.UVs;
		float offsetz = epp.offsetZ;

		// Each entry of frameList is one layer, whose map is keyed by frame number. A layer with
		// no entry for the current frame keeps its previous vertices, UVs and enable flag, and it
		// uses no Z step.
		RaAnimData.AnimSeq seq = epp.seq;
		int length = seq.frameList.Length;
		float uvFixNum = 0.001f;



		for (int index = 0; index < length; index++) {
			Dictionary<int,RaAnimData.FrameParamBase> frameMap = seq.frameList [index];
			RaAnimData.FrameParamBase param = null;

			if (frameMap.TryGetValue (epp.frame, out param)) {
				if (param.classType == RaAnimData.FrameParamBase.TYPE.T_MESH) {
					RaAnimData.FrameParamMesh mesh = (RaAnimData.FrameParamMesh)param;
					SpriteMeshParam smp = epp.spmParam[ index ];

					// 非表示の場合は位置の計算等を行わない。
					smp.isEnable = mesh.isEnable;
					// A hidden layer still uses a Z step, so the layers after it keep the same
					// depth whether or not it shows.
					if( smp.isEnable == false ){
						offsetz -= Z_STEP;
						continue;
					}

					// Each sprite owns four consecutive vertices in LT, RT, LB, RB order, so
					// sprite 3 writes entries 12 to 15.
					int spriteIndex = smp.spriteIndex * 4;

					// 位置（頂点）の更新。
					vertices[ spriteIndex     ].x = mesh.vertexLT.x;
					// Y is negated, so a positive source y places the corner below the effect's
					// origin.
					vertices[ spriteIndex     ].y = -mesh.vertexLT.y;
					vertices[ spriteIndex + 1 ].x = mesh.vertexRT.x;
					vertices[ spriteIndex + 1 ].y = -mesh.vertexRT.y;
					vertices[ spriteIndex + 2 ].x = mesh.vertexLB.x;
					vertices[ spriteIndex + 2 ].y = -mesh.vertexLB.y;
					vertices[ spriteIndex + 3 ].x = mesh.vertexRB.x;
					vertices[ spriteIndex + 3 ].y = -mesh.vertexRB.y;

					// uv（表示画像の部分）の更新。
					uvs[ spriteIndex     ].x = uvFixNum + mesh.beginU;
					// V is measured from the top (1 - v), and each corner is pulled 0.001 inward
					// in U and V. For beginU 0.25, endU 0.5, beginV 0 and endV 0.25, the corners
					// become LT (0.251, 0.999), RT (0.499, 0.999), LB (0.251, 0.751) and RB
					// (0.499, 0.751).
					uvs[ spriteIndex     ].y = -uvFixNum + 1f - mesh.beginV;
					uvs[ spriteIndex + 1 ].x = -uvFixNum + mesh.endU;
					uvs[ spriteIndex + 1 ].y = -uvFixNum + 1f - mesh.beginV;
					uvs[ spriteIndex + 2 ].x = uvFixNum + mesh.beginU;
					uvs[ spriteIndex + 2 ].y = uvFixNum + 1f - mesh.endV;
					uvs[ spriteIndex + 3 ].x = -uvFixNum + mesh.endU;
					uvs[ spriteIndex + 3 ].y = uvFixNum + 1f - mesh.endV;

					// フリップ対応。
					if( epp.isFlipX ){
						Vector2 bufVec2;

						bufVec2 = vertices[ spriteIndex ];

						vertices[ spriteIndex ].x     = -vertices[ spriteIndex + 1].x;
						vertices[ spriteIndex ].y     = vertices[ spriteIndex + 1].y;
						vertices[ spriteIndex + 1].x  = -bufVec2.x;
						vertices[ spriteIndex + 1].y  = bufVec2.y;

						bufVec2 = vertices[ spriteIndex + 2 ];
						vertices[ spriteIndex + 2].x  = -vertices[ spriteIndex + 3 ].x;
						vertices[ spriteIndex + 2].y  = vertices[ spriteIndex + 3 ].y;
						vertices[ spriteIndex + 3].x  = -bufVec2.x;
						vertices[ spriteIndex + 3].y  = bufVec2.y;

						// With isUVReverse the U range is also swapped, without the 0.001 inset.
						if( epp.isUVReverse ){
							uvs[ spriteIndex ].x     = mesh.endU;
							uvs[ spriteIndex + 1].x  = mesh.beginU;
							uvs[ spriteIndex + 2 ].x  = mesh.endU;
							uvs[ spriteIndex + 3].x  = mesh.beginU;
						}
					}
					// Works like FlipX on the vertical axis, swapping top and bottom corners and
					// negating y. When both flags are set, both flips apply in turn.
					if( epp.isFlipY ){
						Vector2 bufVec2;

						bufVec2 = vertices[ spriteIndex ];
						vertices[ spriteIndex ].x     = vertices[ spriteIndex + 2].x;
						vertices[ spriteIndex ].y     = -vertices[ spriteIndex + 2].y;
						vertices[ spriteIndex + 2].x  = bufVec2.x;
						vertices[ spriteIndex + 2].y  = -bufVec2.y;

						bufVec2 = vertices[ spriteIndex + 1 ];
						vertices[ spriteIndex + 1].x  = vertices[ spriteIndex + 3 ].x;
						vertices[ spriteIndex + 1].y  = -vertices[ spriteIndex + 3 ].y;
						vertices[ spriteIndex + 3].x  = bufVec2.x;
						vertices[ spriteIndex + 3].y  = -bufVec2.y;

						// V is reset here without the inset as well, with the top corners taking
						// endV.
						if( epp.isUVReverse ){
							uvs[ spriteIndex     ].y = 1f - mesh.endV;
							uvs[ spriteIndex + 1 ].y = 1f - mesh.endV;
							uvs[ spriteIndex + 2 ].y = 1f - mesh.beginV;
							uvs[ spriteIndex + 3 ].y = 1f - mesh.beginV;
						}
					}

					// Scale acts around the effect's origin, before basePos is added. With a scale
					// of 1.5, a corner at x = 10 becomes 15, and then pos.x is added.
					vertices[spriteIndex].x = vertices[spriteIndex].x * epp.scale;
					vertices[spriteIndex+1].x = vertices[spriteIndex+1].x * epp.scale;
					vertices[spriteIndex+2].x = vertices[spriteIndex+2].x * epp.scale;
					vertices[spriteIndex+3].x = vertices[spriteIndex+3].x * epp.scale;

					vertices[spriteIndex].y = vertices[spriteIndex].y * epp.scale;
					vertices[spriteIndex+1].y = vertices[spriteIndex+1].y * epp.scale;
					vertices[spriteIndex+2].y = vertices[spriteIndex+2].y * epp.scale;
					vertices[spriteIndex+3].y = vertices[spriteIndex+3].y * epp.scale;

					// プレイヤー位置を座標に加算する。
					vertices[ spriteIndex     ].x += pos.x;
					vertices[ spriteIndex     ].y += pos.y;
					vertices[ spriteIndex + 1 ].x += pos.x;
					vertices[ spriteIndex + 1 ].y += pos.y;
					vertices[ spriteIndex + 2 ].x += pos.x;
					vertices[ spriteIndex + 2 ].y += pos.y;
					vertices[ spriteIndex + 3 ].x += pos.x;
					vertices[ spriteIndex + 3 ].y += pos.y;

					// 座標のZ値を再計算。
					vertices[ spriteIndex     ].z = vertices[ spriteIndex + 1 ].z = vertices[ spriteIndex + 2 ].z = vertices[ spriteIndex + 3 ].z = offsetz;

					// 透明度を再計算。
					colors[ spriteIndex ].a = colors[ spriteIndex + 1 ].a = colors[ spriteIndex + 2 ].a = colors[ spriteIndex + 3 ].a = mesh.alpha;
					// Each drawn layer sits Z_STEP further toward negative Z than the one before,
					// starting at offsetZ.
					offsetz -= Z_STEP;
				} else if (param.classType == RaAnimData.FrameParamBase.TYPE.T_EVENT) {
				}
			}
		}
	}
	
	/** アニメーション更新。
		* \param i_Delta 時間差分
		* \return 更新したアニメデータの一覧。returnのKeyがアニメデータ（描画オブジェクト）の名称。
		*/
	private Dictionary<string,bool> _updateAnimation( float i_Delta ){

		Dictionary<string,bool> keyUpdateMap = new Dictionary<string,bool> (); ///< 更新したアニメデータの一覧。KeyがアニメデータのkeyAnimName、valueはtrueで固定。

		// Only images with at least one running effect get a key. An image whose list is empty
		// keeps its old triangles unless something else clears them.
		foreach( KeyValuePair< string, List<EffPlayerParam> > effValue in m_PLayerList ){  // アニメデータ名単位
			foreach( EffPlayerParam eppValue in effValue.Value ){ // アニメデータ名単位の複数のエフェクト管理情報単位。
				bool ishit = false;
				/// コマを更新する。
				_updateFrame( eppValue );

				/// 更新フラグを立てる。
				if( keyUpdateMap.TryGetValue(effValue.Key, out ishit) == false ){
					keyUpdateMap.Add( effValue.Key, true );
				}
			}
		}

		return keyUpdateMap;
	}

	/** Mesh（モデル）のtrianglesを更新する。ほぼ、フレーム単位仕様前の一番重い処理と思われる。
		* \param	i_UpdateMap Updateで更新した情報。KeyがアニメデータのkeyAnimName、valueはtrueで固定。
		*/
	private void _updateTriangles( Dictionary<string,bool> i_UpdateMap ){
		
		// For each listed image, the enabled quads of all its effects are joined into one triangle
		// list, in list order.
		foreach( KeyValuePair<string, bool> elem in i_UpdateMap ){

			AnimObjData aod = null;
			
			///  アニメデータ名を指定して、描画オブジェクトを取得する。
			if( m_AnimObjData.TryGetValue( elem.Key, out aod ) ){
				List<EffPlayerParam> EPPList = null;

				/// アニメデータ名を指定して、管理情報のリストを取得する。
				if( m_PLayerList.TryGetValue(elem.Key, out EPPList ) ){

					/// 描画オブジェクトからMesh（モデル）を取得する。
					Mesh mesh = aod.meshFilter.sharedMesh;

					/// bgmeshのtrianglesを更新する準備。
					List<int> tempList = new List<int>();

					/// 管理情報を使って、描画オブジェクトのMeshのtrianglesを更新用のデータを作る。
					foreach( EffPlayerParam epp in EPPList  ) {
						__addTriangles( tempList, epp.spmParam );
					}

					/// MeshのModelを更新する
					mesh.vertices = aod.vertices;
					mesh.colors = aod.colors;
					mesh.uv = aod.UVs;
					// Triangles are set after the vertex data because Unity rejects triangle
					// indices beyond the mesh's current vertex count.
					mesh.triangles = tempList.ToArray();
				}
			}
		}
	}

	/// <summary>
	/// Adds six indices, two triangles, for each enabled quad. Hidden quads keep their vertex slots
	/// but are left out of the list.
	/// </summary>
	private void __addTriangles( List<int> io_List, SpriteMeshParam[] i_SpMeshParam ){
		foreach( SpriteMeshParam smp in i_SpMeshParam ){
			if( smp.isEnable ){
				io_List.Add( smp.triangles[0] );
				io_List.Add( smp.triangles[1] );
				io_List.Add( smp.triangles[2] );
				io_List.Add( smp.triangles[3] );
				io_List.Add( smp.triangles[4] );
				io_List.Add( smp.triangles[5] );
			}
		}
	}

	/** 初期化。
		* \param i_fZ Z値
		* \param i_InitParam 初期化パラメータのリスト
		 */
	public static void initialize( float i_fZ, List<InitParam> i_InitParam ){
		/// 初期化用パラメータのリストからアニメデータごとの描画用情報を作成して格納する。
		Dictionary<string, AnimObjData> animObjdata = new Dictionary<string, AnimObjData>();

		// A repeated name makes Dictionary.Add throw here, before any existing instance is
		// destroyed.
		foreach( InitParam ip in i_InitParam ){
			AnimObjData elem = new AnimObjData();
			elem.animData = ip.animData;
			Texture tex = ip.texture;

			// Each image gets its own GameObject, mesh and material, and the mesh takes the
			// object's name.
			elem.gameObject = new GameObject ("_" + ip.name);
			elem.meshFilter = (MeshFilter)elem.gameObject.AddComponent(typeof(MeshFilter ) );
			elem.gameObject.AddComponent(typeof( MeshRenderer ) );
			Mesh mesh = new Mesh();
			mesh.name = elem.gameObject.name;
			elem.meshFilter.sharedMesh = mesh;
			
			Material mate = new Material( ip.shader );
			mate.mainTexture = tex;
			elem.gameObject.renderer.material = mate;
			
			animObjdata.Add( ip.name, elem );
		}
		
		/// すでにインスタンスが存在したら消す。
		if( m_Instance != null ){
			// An earlier instance is torn down only after the new draw objects have been built,
			// and the new instance then replaces it.
			m_Instance.destroy();
			m_Instance = null;
		}

		m_Instance = new PMNumberManager( i_fZ, animObjdata );
	}

	/** シングルトン本体の取得。
		* \return this
		*/
	public static PMNumberManager getInstance(){
		// Null until initialize has run.
		return m_Instance;
	}
	
	/** PMOneDrawMeshManagerの削除
	*/
	public override void destroy(){

		/// 管理情報を削除。
		if( m_PLayerList != null ){
			// Effects are dropped first, then each image's GameObject is destroyed, then the base
			// class cleans up its own objects. Afterwards both dictionaries are null, so update,
			// add and removeAll on this instance would fail.
			m_PLayerList.Clear();
			m_PLayerList = null;
		}

		/// 描画オブジェクトを削除。
		if( m_AnimObjData != null ){
			foreach( KeyValuePair<string, AnimObjData> elem in m_AnimObjData ){

				if( null != elem.Value.gameObject ){
					UnityEngine.Object.Destroy( elem.Value.gameObject );
				}
			}
			m_AnimObjData.Clear();
			m_AnimObjData = null;
		}

		base.destroy();
	}
	
	/** 更新。
	*	\param i_Delta 時間差分
	*/
	public void update( float i_Delta ){
		// A new effect's quads appear only after this pair of calls rebuilds its image's
		// triangles.
		Dictionary<string,bool> updateKeyMap = _updateAnimation( i_Delta );
		_updateTriangles( updateKeyMap );
	}

	/** エフェクトの追加。
	 *	\param i_AnimKey	アニメデータ名
	 *	\param i_Pos	偏心させるPositionX
	 *	\param i_OffsetZ	偏心させるZ値
	 *	\param	scale	エフェクトの大きさ（1=従来どおり。1.5=通常の1.5倍描画される。）
	 */
	public bool add( string i_AnimKey, Vector2 i_Pos, float i_OffsetZ, float scale) {
		// Shorthand for the overload below, with no flips and no UV reversal.
		return add(i_AnimKey,i_Pos,i_OffsetZ,scale,false,false,false);
	}
	
	public bool add( string i_AnimKey, Vector2 i_Pos, float i_OffsetZ, float scale, bool i_bFlipX, bool i_bFlipY, bool i_bUVReverse ) {
		bool isSuccess = false;
		AnimObjData findAnimObjData = null;
		List<EffPlayerParam> findPlayerParam = null;

		// Returns false without any change when no image holds the sequence.
		if( _findAnimPlayerParamList(out findAnimObjData, out findPlayerParam, i_AnimKey ) ){  // 再生管理中のアニメデータを更新。
			EffPlayerParam param = new EffPlayerParam();
			RaAnimData rad = findAnimObjData.animData;
			RaAnimData.AnimSeq seqData = rad.getSeqData( i_AnimKey );

			param.seq = seqData;
			// Frame numbers are the keys of each layer's frame map, starting at 1.
			param.frame = 1;
			param.timeBuf = 0.0f;
			param.offsetZ = i_OffsetZ;
			param.isFlipX = i_bFlipX;
			param.isFlipY = i_bFlipY;
			param.isUVReverse = i_bUVReverse;
			param.refAnimObj = findAnimObjData;
			param.isRemove = false;
			param.basePos = i_Pos;
			// Sprite slots for every layer come from the base class for this image.
			param.spmParam = _createSpriteMeshParams(findAnimObjData);
			param.scale = scale;
			
			/// 座標などを更新する。
			_updateFrame( param );
			// Vertices are written before the effect joins the list, while the triangles wait for
			// the next update.
			findPlayerParam.Add( param );
			
			isSuccess = true;
		}

		return isSuccess;
	}

	public void removeAll(){
		// Every image's list is emptied, including lists that were already empty, and each image's
		// triangles are cleared as well.
		foreach( KeyValuePair<string, List<EffPlayerParam>> elem in m_PLayerList ){
			foreach( EffPlayerParam epp in elem.Value ){
				AnimObjData aobj = epp.refAnimObj;

				foreach( SpriteMeshParam smp in epp.spmParam ){
					// Sprite slots go back to each image's free stack. Vertex data stays in place,
					// and clearing the image's triangles below hides it.
					aobj.freeSpriteIndex.Push( smp.spriteIndex );
				}
			}
			elem.Value.Clear();
			// update only rebuilds images that still have effects, so the emptied mesh is cleared here.
			m_AnimObjData[ elem.Key ].meshFilter.sharedMesh.triangles = new int[0];
		}
	}
	
	/** エフェクトスプライトをアニメデータ名で生成する。
		* \param i_AnimKey アニメデータ名。
		* \param i_SpriteName 生成するスプライトの名前。
		* \param i_callbackPlayEnd アニメ再生終了時の通知先。null可。
		* \param i_callbackEvent 描画時イベントの通知先。null可。
		* \param i_fZ Z座標。
		*/
	public RaAnimSprite createEffectSprite( string i_AnimKey, string i_SpriteName, RaAnimSprite.callbackPlayEnd i_callbackPlayEnd, RaAnimSprite.callbackEvent i_callbackEvent, float i_fZ ){
		RaAnimSprite ras = null;

		// Builds a separate RaAnimSprite from the first image holding the sequence, reusing that
		// image's shader, texture and animation data. The sprite is not added to the player lists,
		// so update never touches it. Returns null when no image matches.
		foreach( KeyValuePair<string, AnimObjData> elem in m_AnimObjData ){
			RaAnimData rad = elem.Value.animData;

			if( rad.getSeqData(i_AnimKey) != null ){

				GameObject gameObject = elem.Value.gameObject;
				Shader shader = gameObject.renderer.material.shader;
				Texture texture = gameObject.renderer.material.mainTexture;

				ras = new RaAnimSprite( i_SpriteName );
				
				ras.initialize( i_callbackPlayEnd, i_callbackEvent, i_fZ );

				ras.addAnim( shader, rad, texture );

				break;
			}
		}
		return ras;
	}
}
