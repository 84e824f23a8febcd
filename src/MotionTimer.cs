/*
 * Keeps a list of MotionValues and, on each Update, advances every unpaused one by Time.deltaTime.
 * Each value's index field mirrors its position in the list, and adding and removing keep the two
 * in step.
 */
using UnityEngine;
using System.Collections.Generic;

//"Main Camera"に付けて毎フレームMotionValueを進める
public class MotionTimer : MonoBehaviour {
	
	//登録中のMotionValue (MotionValue.indexはこの中の位置)
	public List<MotionValue> MotionValueArray = new List<MotionValue>();
	
	//タイマーに追加
	public void addMotionValue(MotionValue value){
		value.index = MotionValueArray.Count;
		MotionValueArray.Add(value);
	}
	
	//タイマーから削除して、後ろのindexを詰める
	public void removeMotionValArrayAtIndex(int index){
		// Cleared before RemoveAt so the removed value names no slot; the values behind it shift
		// down by one and are renumbered from index on.
		MotionValueArray[index].index = MotionValue.INDEX_NONE;
		MotionValueArray.RemoveAt(index);
		for(int i = index; i < MotionValueArray.Count; i++){
			MotionValueArray[i].index = i;
		}
	}
	
	//毎フレーム
	public void Update(){
		foreach(MotionValue value in MotionValueArray){
			if(!value.paused){
				value.updateFramePosition(Time.deltaTime);
			}
		}
	}
}
