/*
 * Reads a small motion XML and checks the parsing, curve sampling, cloning, the timer's advance,
 * wrap and clamp, renumbering on removal, and the dump text. The XML has one value, one joint
 * "arm" and one curve of id 3, with a Smooth key at 0 and a Step key at 10. Each test gets its own
 * "Main Camera" with a MotionTimer and a fixed deltaTime, and Dispose destroys that camera.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class MotionTests : IDisposable
{
	/// <summary>
	/// Each key is five tokens: position, value, in tangent, out tangent, and then Smooth or Step,
	/// as the curves below show.
	/// </summary>
	private const string XML =
		"<motion name='wave' max_position='10' min_position='0' anime_frame='10' enable='1' edge_type='1'>" +
		"<joint bind_name='arm'><curve evalute='3'><anim><keyframes><pre/><post/>" +
		"<keys>0 0 0 0 Smooth 10 20 0 0 Step</keys></keyframes></anim></curve></joint>" +
		"</motion>";

	private GameObject camera;
	private MotionTimer timer;

	public MotionTests()
	{
		camera = new GameObject("Main Camera");
		timer = (MotionTimer)camera.AddComponent(typeof(MotionTimer));
		// At this step the tests expect one Update to move framePosition by deltaValue, here 1.
		Time.deltaTime = 1f / 25.5f;
	}

	public void Dispose()
	{
		UnityEngine.Object.Destroy(camera);
	}

	private static MotionModel Read(string xml)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		return new MotionModel().readMotionModelXml(doc.DocumentElement);
	}

	private static MotionCurve Curve(string keys)
	{
		MotionCurve curve = new MotionCurve();
		string[] tokens = keys.Split(' ');
		for (int i = 0; i < tokens.Length; i += 5)
		{
			// readKeyArray reads five tokens starting at offset i.
			curve.keys.Add(new MotionKey().readKeyArray(tokens, i));
		}
		return curve;
	}

	// 登録まで: ゲームと同じく、ジョイントごとにMotionControlを付けてからタイマーへ。
	private MotionValue Play(MotionModel model)
	{
		MotionValue value = model.m_ValueArray[0];
		value.moveMotions = new List<MotionControl>();
		foreach (MotionJoint joint in model.m_JointArray)
		{
			value.moveMotions.Add(new MotionControl(value, joint));
		}
		value.setMotionTimer();
		return value;
	}

	[Fact]
	public void ReadsValueJointsCurvesAndKeys()
	{
		MotionModel model = Read(XML);
		MotionValue value = model.m_ValueArray[0];
		Assert.Equal("wave", model.modelName);
		Assert.Equal(10f, value.maxPositon);
		Assert.Equal(1f, value.deltaValue);
		Assert.Equal(0f, value.framePosition);
		Assert.False(value.paused);
		Assert.True(value.looped);

		MotionJoint joint = Assert.Single(model.m_JointArray);
		Assert.Equal("arm", joint.bindName);
		MotionCurve curve = Assert.Single(joint.curves);
		Assert.Equal(3, curve.curveId);
		Assert.Equal(2, curve.keys.Count);
		Assert.False(curve.keys[0].isStep);
		Assert.True(curve.keys[1].isStep);
		Assert.Equal(20f, curve.keys[1].paramValue);

		MotionValue still = Read(XML.Replace("enable='1' edge_type='1'", "enable='0' edge_type='0'")).m_ValueArray[0];
		Assert.True(still.paused);
		Assert.False(still.looped);

		// 子要素の前にあるコメントは読み飛ばす。
		MotionModel commented = Read(Regex.Replace(XML, "<(?=[jcakp])", "<!-- x --><"));
		Assert.Equal(2, Assert.Single(Assert.Single(commented.m_JointArray).curves).keys.Count);

		// 小数点がカンマの端末でも、XMLの小数はピリオドで読む。
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma; the culture is restored in finally so that a failed
		// assertion cannot leave it set.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			MotionModel decimals = Read(XML.Replace("max_position='10'", "max_position='10.5'").Replace("10 20 0 0", "10 20.5 0 0"));
			Assert.Equal(10.5f, decimals.m_ValueArray[0].maxPositon);
			Assert.Equal(20.5f, decimals.m_JointArray[0].curves[0].keys[1].paramValue);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ValueAtPositionStepsInterpolatesAndClamps()
	{
		// A curve with no keys gives 0.
		Assert.Equal(0f, new MotionCurve().valueAtPosition(1f));

		MotionCurve line = Curve("0 0 1 1 Smooth 10 10 1 1 Smooth");
		// Both tangents are 1 on a 0-to-10 line, so position 5 gives 5, and positions outside the
		// keys clamp to 0 and 10.
		Assert.Equal(5f, line.valueAtPosition(5f));
		Assert.Equal(0f, line.valueAtPosition(-3f));
		Assert.Equal(10f, line.valueAtPosition(12f));

		// A Step key holds its value, 4, until the next key, so position 7 still gives 4.
		Assert.Equal(4f, Curve("0 4 0 0 Step 10 10 0 0 Smooth").valueAtPosition(7f));

		// 1つ目のキーのout(2)から出て、2つ目のキーのin(4)で着く。接線は半分にして使う。
		double t = 0.3, m0 = 1, m1 = 2;
		// t = 3/10 = 0.3: 0.147*1 + 0.216*10 - 0.063*2 = 2.181, compared to four decimals.
		double expected = (t * t * t - 2 * t * t + t) * m0 + (-2 * t * t * t + 3 * t * t) * 10 + (t * t * t - t * t) * m1;
		Assert.Equal(expected, Curve("0 0 0 2 Smooth 10 10 4 0 Smooth").valueAtPosition(3f), 4);
	}

	[Fact]
	public void CloneCopiesValuesAndSharesCurves()
	{
		MotionModel model = Read(XML);
		// The clone gets new value objects with the same settings but shares each joint's curve
		// list, so editing a curve through the copy changes the original.
		MotionModel copy = model.clone();
		Assert.Equal("wave", copy.modelName);
		Assert.NotSame(model.m_ValueArray[0], copy.m_ValueArray[0]);
		Assert.Equal(1f, copy.m_ValueArray[0].deltaValue);
		Assert.True(copy.m_ValueArray[0].looped);
		Assert.Same(model.m_JointArray[0].curves, copy.m_JointArray[0].curves);
	}

	[Fact]
	public void TimerAdvancesLoopsClampsAndUpdatesControls()
	{
		MotionValue value = Play(Read(XML));
		Assert.Equal(0, value.index);

		// After the step, paramValues[3], for curve id 3, already holds the curve's value at the
		// new position.
		timer.Update();
		Assert.Equal(1f, value.framePosition);
		Assert.Equal(2f, value.moveMotions[0].paramValues[3]);

		value.framePosition = 9.5f;
		timer.Update();
		// With looped on, 9.5 + 1 = 10.5 passes max 10 and wraps to 0.5.
		Assert.Equal(0.5f, value.framePosition);

		value.looped = false;
		value.framePosition = 9.5f;
		timer.Update();
		// With looped off, the same step stops at max 10.
		Assert.Equal(10f, value.framePosition);

		value.paused = true;
		value.framePosition = 4f;
		timer.Update();
		// A paused value is skipped by the timer, so it stays at 4.
		Assert.Equal(4f, value.framePosition);
	}

	[Fact]
	public void RemovalRenumbersTheValuesAfterIt()
	{
		MotionValue first = Play(Read(XML));
		MotionValue second = Play(Read(XML));
		Assert.Equal(1, second.index);

		// first's index goes to INDEX_NONE, second shifts to index 0, and only second is left in
		// the list.
		first.removeMotionTimer(first.index);
		Assert.Equal(MotionValue.INDEX_NONE, first.index);
		Assert.Equal(0, second.index);
		Assert.Same(second, Assert.Single(timer.MotionValueArray));

		// Passing INDEX_NONE leaves the timer's list unchanged.
		first.removeMotionTimer(MotionValue.INDEX_NONE);
		Assert.Single(timer.MotionValueArray);
	}

	[Fact]
	public void DumpsLogTheSummaries()
	{
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		// The dumps go to Console, so its output is captured and restored in finally.
		Console.SetOut(log);
		try
		{
			MotionModel model = Read(XML);
			model.dumpMotionModel();
			model.m_JointArray[0].dumpMotionJoint();
		}
		finally
		{
			Console.SetOut(stdout);
		}
		Assert.Contains("modelName : wave\nm_ValueArray : 1\nm_JointArray : 1\n", log.ToString());
		Assert.Contains("bindName : arm\ncurves : 1\n", log.ToString());
	}
}
