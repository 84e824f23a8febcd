/*
 * Holds the playback state of one motion: framePosition moves from minPositon toward maxPositon by
 * deltaValue each time accumulated time reaches a fixed step, then wraps or clamps at the end.
 * Each step also calls updateParam on every entry in moveMotions. setMotionTimer and
 * removeMotionTimer register and unregister the value with the MotionTimer component on the object
 * named Main Camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotionValue {
	public MotionValue () {
        init();
    }
	/// フレームが進むかどうか
	public bool paused{ set; get; }
	
    /// 終端の周期性
	public bool looped{ set; get; }
	
    /// フレーム単位で条件値をどれだけ進めるか
	public float deltaValue{ set; get; }
	
    /// 現在のフレーム位置
	public float framePosition{ set; get; }
	
    /// 時間の累積
	public float timeBuf{ set; get; }
	
    /// フレームの条件最小値
	public float minPositon{ set; get; }
	
    /// フレームの条件最大値
	public float maxPositon{ set; get; }
	
    /// アニメーションフレームの中での最大条件値
	public float animeFrame{ set; get; }
	
    /// MotionValueArray の中での自分の index
	public const int INDEX_NONE = -1;
    public int index{ set; get; }
	
	//最後にキーフレームからパラメタを読み込んでキーフレームのパラメタを操作する為のクラス達
	public List<MotionControl> moveMotions{ set; get; }
	
    // 現在位置を移動しているかどうか
	public bool movedFlg{ set; get; }
	
	//フレームレートから1フレームの時間を計算
	private float fms;
	
	//initメソッド
	public void init(){
		paused = false;
		looped = true;
        deltaValue = 0.0f;
        framePosition = minPositon;
        minPositon = 0.0f;
        maxPositon = 0.0f;
		// fms is the fixed step length that timeBuf must reach for one advance.
		fms = 1.0f / 25.5f;
		
		// moveMotions starts null and must be assigned before updateFramePosition takes a step,
		// because each step iterates it.
		moveMotions = null;
		
        movedFlg = false;
        index = INDEX_NONE;
    }
	//クローン
	public MotionValue clone(){
		// Copies position, range, loop flag and delta only; paused, animeFrame, index and
		// moveMotions keep constructor defaults in the copy.
		MotionValue value = new MotionValue();
		value.framePosition = framePosition;
		value.maxPositon = maxPositon;
		value.minPositon = minPositon;
		value.looped = looped;
		value.deltaValue = deltaValue;
		return value;
	}
	//タイマーにセット
	public void setMotionTimer(){
		MotionTimer motionTimer = GameObject.Find("Main Camera").GetComponent<MotionTimer>();
		motionTimer.addMotionValue(this);
	}
	//タイマーから削除
	public void removeMotionTimer(int index){
		// An unregistered value has nothing to remove.
		if(index == MotionValue.INDEX_NONE){
			return;
		}
		MotionTimer motionTimer = GameObject.Find("Main Camera").GetComponent<MotionTimer>();
		motionTimer.removeMotionValArrayAtIndex(index);
	}
    //framePositionの値を進める
    public void updateFramePosition(float deltaTime) {
        // At most 20 steps run per call, and leftover time stays in timeBuf for later calls; with
        // deltaTime 0.1 and fms about 0.0392, two steps run and about 0.0216 carries over.
        int count = 20;
        timeBuf += deltaTime;
		
        while(0 < count) {
            if (timeBuf >= fms) {
                //minPositionからmaxPositionまで入れる値を変えていく
                timeBuf -= fms;
                framePosition += deltaValue;
				
				//モーション
				foreach(MotionControl c in moveMotions){
					c.updateParam();
				}
				
				
                if (maxPositon < framePosition) {
                    if (looped) {
						// Looping keeps the overshoot: min 0, max 10 and position 10.4 wrap to
						// 0.4; without looping the position stops at max.
						framePosition = minPositon + (framePosition - maxPositon);
						
                    } else {
                        framePosition = maxPositon;
                    }
                }
                count--;
            } else {
                break;
            }
        }
	}
	//デバック用の表示
	private void dumpMotionValue(){ 
        string info = "paused : " + paused;
        info += "\n";
        info += "looped : " + looped;
        info += "\n";
        info += "frameposition : " + framePosition;
        info += "\n";
        info += "minPositon : " + minPositon;
        info += "\n";
        info += "maxPositon : " + maxPositon;
        info += "\n";
        RaLogUtil.debugLog(info);
    }
}
