/*
 * Holds one keyframe of a curve, filled from five text tokens by readKeyArray.
 */
using UnityEngine;
using System.Globalization;

public class MotionKey {
	
	//コンストラクタ
    public MotionKey () { }
	
	//it's isStep of keyFrame or not
	public bool isStep{ set; get; }
	
    //定点でフリ付け
	public float position{ set; get; }
	
    //そのときの値
	public float paramValue{ set; get; }
	
	public float tangentIn{ set; get; }
	
	public float tangentOut{ set; get; }
	
    //initメソッド
	private void init(){
		isStep = true;
        position = 0;
        paramValue = 0;
        tangentIn = 0;
        tangentIn = 0;
    }
			     
    //キーの値をセットする
    public MotionKey readKeyArray(string[] keyArray,int startIndex){
        // Tokens are read as position, value, in-tangent, out-tangent and mode, using the
        // invariant culture so a '.' decimal separator parses the same on every locale; a missing
        // token or bad number throws.
        position = float.Parse(keyArray[startIndex], CultureInfo.InvariantCulture);
        paramValue = float.Parse(keyArray[startIndex+1], CultureInfo.InvariantCulture);
        tangentIn = float.Parse(keyArray[startIndex+2], CultureInfo.InvariantCulture);
        tangentOut = float.Parse(keyArray[startIndex+3], CultureInfo.InvariantCulture);
		
        string isStepStr = keyArray[startIndex+4];
        // Only the exact string Smooth makes the key interpolated; any other mode, including a
        // different letter case, makes it a step key.
        if(isStepStr == "Smooth"){
            isStep = false;
        }else{
            isStep = true;
        }
		return this;
    }
	//デバック用の表示
	private void dumpMotionKey(){ 
        string info = "isStep : " + isStep;
        info += "\n";
        info += "position : " + position;
        info += "\n";
        info += "paramValue : " + isStep;
        info += "\n";
        info += "tangentIn : " + isStep;
        info += "\n";
        info += "tangentOut : " + isStep;
        info += "\n";
        RaLogUtil.debugLog(info);
	}
}
