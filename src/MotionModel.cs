/*
 * Reads one motion element into a model: the element's attributes become a single MotionValue that
 * drives playback, and each child element becomes a MotionJoint with its curves. clone copies the
 * name and clones every value and joint, though MotionJoint.clone leaves curve lists shared
 * between copies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class MotionModel {
	
	public string modelName;
	public List<MotionValue> m_ValueArray;
	public List<MotionJoint> m_JointArray;
	
	//コンストラクタ
    public MotionModel () {
        init();
    }
    
	//initメソッド
	private void init(){
		modelName = string.Empty;
        m_ValueArray = new List<MotionValue>();
		m_JointArray = new List<MotionJoint>();
    }
	
	//クローン
	public MotionModel clone(){
		MotionModel model = new MotionModel();
		model.modelName = modelName;
		
		// Each MotionValue clone is a new object, but only some of its fields carry over, as
		// MotionValue.clone shows.
		foreach(MotionValue v in m_ValueArray){
			model.m_ValueArray.Add(v.clone());
		}
		
		foreach(MotionJoint j in m_JointArray){
			model.m_JointArray.Add(j.clone());
		}
		
		return model;
	}
	
    //jarをxmlから解析して入れる
    public MotionModel readMotionModelXml(XmlElement motionElement) {
        //パラメータを読む
        modelName = motionElement.GetAttribute("name");
        MotionValue val = new MotionValue();
		
        // The range and frame attributes are parsed with the invariant culture and throw if
        // malformed.
        val.maxPositon = float.Parse(motionElement.GetAttribute("max_position"), CultureInfo.InvariantCulture);
        val.minPositon = float.Parse(motionElement.GetAttribute("min_position"), CultureInfo.InvariantCulture);
        val.animeFrame = float.Parse(motionElement.GetAttribute("anime_frame"), CultureInfo.InvariantCulture);
        // １フレームで条件値をどれだけ進めるのか
        val.deltaValue = ( val.maxPositon - val.minPositon ) / val.animeFrame;
		
        // deltaValue spans min to max in animeFrame steps, e.g. max 30, min 0 and anime_frame 60
        // give 0.5 per step; playback then starts at minPositon.
        val.framePosition = val.minPositon;
		
        // enable equal to 1 leaves the value running; any other integer pauses it.
        int enableVal = int.Parse(motionElement.GetAttribute("enable"));
        if( enableVal == 1 ){
            val.paused = false;
        }else{
            val.paused = true;
        }
		
        // edge_type 1 wraps at the end; any other integer clamps.
        int edgeVal = int.Parse(motionElement.GetAttribute("edge_type"));
        if( edgeVal == 1 ){
            val.looped = true;
        }else{
            val.looped = false;
        }
		
        m_ValueArray.Add(val);
		
        // Every child element of the motion is read as one joint; comments and text are skipped.
        foreach (XmlElement jointElement in motionElement.SelectNodes("*")) {
			MotionJoint joint = new MotionJoint();
            joint = joint.readJointXml(jointElement);
            m_JointArray.Add( joint );
        }
		
        return this;
    }
	//デバック用の表示
	public void dumpMotionModel(){ 
        string info = "modelName : " + modelName;
        info += "\n";
        info += "m_ValueArray : " + m_ValueArray.Count;
        info += "\n";
        info += "m_JointArray : " + m_JointArray.Count;
        info += "\n";
        RaLogUtil.debugLog(info);
	}
}
