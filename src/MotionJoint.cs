/*
 * Groups the curves bound to one named joint, built by readJointXml from the bind_name attribute
 * and one MotionCurve per child element.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class MotionJoint {
	
	//コンストラクタ
    public MotionJoint () {
        init();
    }
	public string bindName{ set; get; }
	public System.Collections.Generic.List<MotionCurve> curves{ set; get; }
	
	//initメソッド
	private void init(){
		bindName = string.Empty;
		curves = new System.Collections.Generic.List<MotionCurve>();
    }
	
	//クローン
	public MotionJoint clone(){
		MotionJoint joint = new MotionJoint();
		joint.bindName = bindName;
		// Only the list reference is copied, so the clone and the original share one curves list
		// and its MotionCurve objects.
		joint.curves = curves;
		return joint;
	}
    //jarをxmlから解析して入れる
    public MotionJoint readJointXml(XmlElement jointElement){
        bindName = jointElement.GetAttribute("bind_name");
		
        // Every child element of the joint is read as one curve; comments and text are skipped.
        foreach (XmlElement curveElement in jointElement.SelectNodes("*")) {
			MotionCurve curve = new MotionCurve();
            curve = curve.readCurveXml(curveElement);
            curves.Add( curve );
        }
		
        // Returns this so the call can be chained, as MotionModel does.
        return this;
	}
	//デバック用の表示
	public void dumpMotionJoint(){ 
        string info = "bindName : " + bindName;
        info += "\n";
        info += "curves : " + curves.Count;
        info += "\n";
        RaLogUtil.debugLog(info);
	}
	
}
