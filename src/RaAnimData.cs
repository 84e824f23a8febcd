/*
 * Holds one image's animations as named sequences. Each sequence is an array of layers, and each
 * layer maps a frame number to a frame parameter. FrameParamMesh carries one sprite's four
 * corners, UV window and alpha, and marks itself T_MESH.
 */
using UnityEngine;
using System.Collections.Generic;

/// 画像一枚分のアニメデータ。ゲーム側がコードで作る。
public class RaAnimData
{
	public class FrameParamBase
	{
		public enum TYPE
		{
			T_MESH,
			T_EVENT,
		}
		public TYPE classType{ get; set; }
	}

	/// スプライト一枚分の位置・UV・透明度
	public class FrameParamMesh : FrameParamBase
	{
		public FrameParamMesh(){
			classType = TYPE.T_MESH;
		}
		public bool isEnable{ get; set; }
		public Vector2 vertexLT{ get; set; }
		public Vector2 vertexRT{ get; set; }
		public Vector2 vertexLB{ get; set; }
		public Vector2 vertexRB{ get; set; }
		public float beginU{ get; set; }
		public float beginV{ get; set; }
		public float endU{ get; set; }
		public float endV{ get; set; }
		public float alpha{ get; set; }
	}

	public class AnimSeq
	{
		/// レイヤー単位。key = コマ番号
		public Dictionary<int, FrameParamBase>[] frameList{ get; set; }
	}

	/// key = アニメ名
	public Dictionary<string, AnimSeq> seqDataMap{ get; set; }

	public RaAnimData(){
		seqDataMap = new Dictionary<string, AnimSeq>();
	}

	/** アニメ名からシーケンスを取得する。無ければnull。
	*/
	public AnimSeq getSeqData( string i_AnimKey ){
		AnimSeq seq = null;
		// On a miss, TryGetValue leaves seq null; a null key throws ArgumentNullException.
		seqDataMap.TryGetValue( i_AnimKey, out seq );
		return seq;
	}
}
