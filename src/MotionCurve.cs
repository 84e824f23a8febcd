/*
 * Evaluates one animation curve: readCurveXml fills keys from a space-separated token list in XML,
 * and valueAtPosition turns a position into a value. Lookup goes through findIndexByPosition,
 * which picks the key whose segment contains the position. valueAtPosition then holds that key's
 * value, interpolates linearly, or calls hermite_ when the two facing tangents differ. Keys are
 * expected in ascending position order, since the segment search walks them front to back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class MotionCurve {
	
    //keyフレーム割り当て
    public System.Collections.Generic.List<MotionKey> keys{ set; get; }

    //コンストラクタ
    public MotionCurve () {
        init();
    }
	
    /// <summary>
    /// Resets curveId to 0 and starts an empty key list; readCurveXml appends to this list, so
    /// reading twice into the same curve accumulates keys.
    /// </summary>
    private void init(){
        curveId = 0;
		
        //キー管理
        keys = new System.Collections.Generic.List<MotionKey>();
    }
	
	public int curveId{ set; get; }
	
	
	//エルミート計算
	private float hermite_(Vector2 p0, float t0, Vector2 p1, float t1, float position) {
		
		// Exact hits on either end return the key value directly, skipping the polynomial.
		if(position == p0.x) {
			return p0.y;
		}
		if(position == p1.x) {
			return p1.y;
		}
		
		float t_0 = t0 / 2;
		float s_0 = t1 / 2;
		
		// t maps the position into the segment as 0 to 1, e.g. p0.x=10, p1.x=20 and position=15
		// give t=0.5; it is computed in double and narrowed to float only at the end.
		double t = ((double)position - p0.x) / (p1.x - p0.x);
		double t2 = t * t;
		double t3 = t2 * t;
		
		// t_0 (the first key's halved out-tangent) leads the linear term, and s_0 (the second
		// key's halved in-tangent) sets the slope at the end.
		float ret = (float)(
			 (2 * p0.y - 2 * p1.y + t_0 + s_0) * t3 +
			 (-3 * p0.y + 3 * p1.y - 2 * t_0 - s_0) * t2 +
			 t_0 * t +
			 p0.y);
		
		return ret;
	}
	
	//x軸(positionのindex)を探す
	private int findIndexByPosition(float position) {
		
		// An empty list yields -1, which valueAtPosition treats as having no value.
		int count = keys.Count;
		if(count <= 0) {
			return count - 1;
		}
		
		MotionKey beforeKey = keys[0];
        if (position <= beforeKey.position) {
            return 0;
        }
		
		// Scans segments until beforeKey.position <= position < key.position; with keys at 0, 10,
		// 20 and position 15 the loop stops at range 2 and index 1 is returned.
		int range = 1;
		for (; range < count; range++) {
			
			MotionKey key = keys[range];
			if (position >= beforeKey.position && position < key.position) {
				break;
			}
			
			beforeKey = key;
		}
		
		// A position at or past the last key runs the loop out, so the last index is returned;
		// with keys at 0, 10, 20 and position 25 the result is 2.
		if(range >= count) {
			return count - 1;
		}
		
		return range - 1;
    }
	
	//XMLの特定のx(position)のyを返す
	public float valueAtPosition(float position) {
		
        int keyIndex = findIndexByPosition(position);
        // With no keys the curve evaluates to 0.
        if (keyIndex < 0) {
            //! @error
            return 0.0f;
        }
		
        if (keyIndex >= 0) {
            if (keyIndex >= keys.Count) {
                //! @error
            }
        }
		
        MotionKey key = keys[keyIndex];
        int keyCount = keys.Count;
		
        float value = 0.0f;
        // Before the first key, or exactly on the found key, that key's value is used as is.
        if (position <= key.position) {
            value = key.paramValue;
        }else{
            // Past the last key the last value is held.
            if(keyIndex == (keyCount - 1)){
                value = key.paramValue;
            }else{
                // A step key holds its value until the next key.
                if(key.isStep){
                    value = key.paramValue;
                }else{
                    MotionKey after_key = keys[keyIndex + 1];
					
                    //MotionCurveKey
                    Vector2 key0;
                    Vector2 key1;
                    key0 = new Vector2();
                    key1 = new Vector2();
					
                    key0.x = key.position;
                    key0.y = key.paramValue;
                    key1.x = after_key.position;
                    key1.y = after_key.paramValue;
                    float out_k0 = key.tangentOut;
                    float in_k1 = after_key.tangentIn;
						
                    // Equal out- and in-tangents take the straight line: key0=(0,0), key1=(10,5)
                    // and position 4 give 0 + 5*4/10 = 2.
                    if(out_k0 == in_k1) {
                        value =	key0.y + ((key1.y - key0.y) * (position - key0.x) / (key1.x - key0.x));
                    }else{
                        value = hermite_(key0, out_k0, key1, in_k1, position);
                    }
                }
            }
        }
        return value;
    }
    //jarをxmlから解析して入れる
    public MotionCurve readCurveXml(XmlElement curveElement){
        // The evalute attribute becomes curveId; int.Parse throws if it is not an integer.
        string evalute = curveElement.GetAttribute("evalute");
		
        curveId = int.Parse(evalute);
		
        //key読む
        curveElement = (XmlElement)curveElement.SelectSingleNode("*");
        // Walks a fixed element path (first child element three times, then two sibling elements,
        // past comments) to reach the key text; a different layout throws on the null access.
        curveElement = (XmlElement)curveElement.SelectSingleNode("*");
        curveElement = (XmlElement)curveElement.SelectSingleNode("*");
        curveElement = (XmlElement)curveElement.SelectSingleNode("following-sibling::*");
        curveElement = (XmlElement)curveElement.SelectSingleNode("following-sibling::*");
        string keyStr = curveElement.InnerText;
        string[]keyStrArray = keyStr.Split (' ');
		
        //キーのリスト
        int keysLength = keyStrArray.Length;
        // Each key takes five consecutive tokens, so i advances by 5 and readKeyArray reads tokens
        // i through i+4.
        for (int i = 0;i < keysLength;i+=5){
            MotionKey key = new MotionKey();
            key = key.readKeyArray(keyStrArray, i);
            keys.Add( key );
        }
        // Returns this so callers can write curve = curve.readCurveXml(...), as MotionJoint does.
        return this;
    }
	
	//デバック用の表示
	private void dumpMotionCurve(){ 
        // Logs only the id and key count, not the keys themselves.
        string info = "curveId : " + curveId;
        info += "\n";
        info += "keys : " + keys.Count;
        info += "\n";
        RaLogUtil.debugLog(info);
    }
	
}
