/*
 * Holds the latest value of each curve of one joint, keyed by curveId and sampled at the
 * framePosition of the MotionValue it was built with; updateParam refreshes them.
 */
using UnityEngine;
using System.Collections.Generic;

//ジョイント一つ分のパラメタをMotionValueの現在位置で更新する
public class MotionControl {
	
	//コンストラクタ
	public MotionControl (MotionValue value, MotionJoint joint) {
		motionValue = value;
		motionJoint = joint;
		paramValues = new Dictionary<int, float>();
	}
	
	//動かしているMotionValue
	public MotionValue motionValue{ set; get; }
	
	//操作するジョイント
	public MotionJoint motionJoint{ set; get; }
	
	//カーブの値 key = curveId
	public Dictionary<int, float> paramValues{ set; get; }
	
	//キーフレームからパラメタを読み込む
	public void updateParam(){
		foreach(MotionCurve curve in motionJoint.curves){
			// A later curve with the same curveId overwrites an earlier one's entry.
			paramValues[curve.curveId] = curve.valueAtPosition(motionValue.framePosition);
		}
	}
}
