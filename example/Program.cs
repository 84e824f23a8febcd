// The start: plays the engine's part (the "Main Camera" object with its MotionTimer, the frame
// loop) and calls the game's scripts on sample input. Argument: another motion XML (optional).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

// モーション: XMLを読んで、ジョイントごとにMotionControlを付けてタイマーで再生する。
GameObject camera = new GameObject("Main Camera");
// setMotionTimer registers values with the MotionTimer on the "Main Camera" object, so that object
// and its timer must exist first.
MotionTimer timer = (MotionTimer)camera.AddComponent(typeof(MotionTimer));

XmlDocument doc = new XmlDocument();
doc.Load(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "motion.xml"));
MotionModel model = new MotionModel().readMotionModelXml(doc.DocumentElement);
model.dumpMotionModel();

MotionValue value = model.m_ValueArray[0];
// Controls are attached before setMotionTimer so that the first Update already refreshes their
// paramValues.
value.moveMotions = new List<MotionControl>();
foreach (MotionJoint joint in model.m_JointArray)
{
	value.moveMotions.Add(new MotionControl(value, joint));
}
value.setMotionTimer();

// At 1/25.5 s per tick, a deltaValue of 1 moves the position by one frame per Update.
Time.deltaTime = 1f / 25.5f;
for (int frame = 1; frame <= 12; frame++)
{
	timer.Update();
	string line = "frame " + frame + ": position " + value.framePosition;
	foreach (MotionControl control in value.moveMotions)
	{
		foreach (KeyValuePair<int, float> param in control.paramValues)
		{
			line += "  " + control.motionJoint.bindName + "[" + param.Key + "]=" + param.Value.ToString("0.###");
		}
	}
	Console.WriteLine(line);
}

// 数字エフェクト: 2桁の数字をひとつ足して、画像のメッシュを出す。
RaAnimData data = new RaAnimData();
RaAnimData.AnimSeq seq = new RaAnimData.AnimSeq();
seq.frameList = new Dictionary<int, RaAnimData.FrameParamBase>[2];
for (int digit = 0; digit < 2; digit++)
{
	RaAnimData.FrameParamMesh mesh = new RaAnimData.FrameParamMesh();
	mesh.isEnable = true;
	// Each digit is a 16 by 32 quad, the second one 16 to the right, and y runs from -16 at the
	// top to 16 at the bottom.
	mesh.vertexLT = new Vector2(digit * 16f, -16f);
	mesh.vertexRT = new Vector2(digit * 16f + 16f, -16f);
	mesh.vertexLB = new Vector2(digit * 16f, 16f);
	mesh.vertexRB = new Vector2(digit * 16f + 16f, 16f);
	mesh.beginU = digit * 0.1f;
	mesh.endU = digit * 0.1f + 0.1f;
	mesh.endV = 1f;
	mesh.alpha = 1f;
	seq.frameList[digit] = new Dictionary<int, RaAnimData.FrameParamBase> { { 1, mesh } };
}
data.seqDataMap.Add("damage", seq);

PMNumberManager.InitParam image = new PMNumberManager.InitParam();
image.name = "number";
image.animData = data;
image.shader = new Shader();
image.texture = new Texture();
PMNumberManager.initialize(10f, new List<PMNumberManager.InitParam> { image });
// The third and fourth arguments are Z and scale, so 1 keeps the quads at their authored size.
PMNumberManager.getInstance().add("damage", new Vector2(100f, 50f), 1f, 1f);
PMNumberManager.getInstance().update(Time.deltaTime);

Mesh imageMesh = GameObject.Find("_number").GetComponent<MeshFilter>().sharedMesh;
int[] triangles = imageMesh.triangles;
// Each drawn sprite adds six indices, and the first one is its LT vertex at sprite * 4.
for (int i = 0; i < triangles.Length; i += 6)
{
	int v = triangles[i];
	string quad = "sprite " + (v / 4) + ":";
	for (int k = v; k < v + 4; k++)
	{
		Vector3 p = imageMesh.vertices[k];
		quad += " (" + p.x + ", " + p.y + ", " + p.z + ")";
	}
	Console.WriteLine(quad + "  triangles " + string.Join(",", new ArraySegment<int>(triangles, i, 6)));
}
PMNumberManager.getInstance().destroy();
