/*
 * Checks of the finger-gesture pieces: recognizer event filtering, drag arithmetic, finger events,
 * the point-cloud renderer and the samples. Heard wires a recognizer to a gesture, pushes the
 * gesture through a sequence of states and returns the states the recognizer reported, in order.
 * Built and the Host.Build calls create objects inside the engine's build step, then run one 0.02
 * s frame before the test reads them. The nested classes give the generic recognizer bases
 * concrete drag and tap types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GestureTests
{
	public class DragRecognizer : ContinuousGestureRecognizer<DragGesture> { }
	public class TapGesture : DiscreteGesture { }
	public class TapRecognizer : DiscreteGestureRecognizer<TapGesture> { }

	static List<GestureRecognitionState> Heard<T>(GestureRecognizer<T> recognizer, T gesture, params GestureRecognitionState[] states) where T : Gesture, new()
	{
		var heard = new List<GestureRecognitionState>();
		// The handler is subscribed before the gesture is attached, so every report from the first
		// state on is caught.
		recognizer.OnGesture += g => heard.Add(g.State);
		gesture.Recognizer = recognizer;
		foreach (GestureRecognitionState s in states) gesture.State = s;
		return heard;
	}

	static T Built<T>() where T : Component
	{
		T c = null;
		Host.Build(() => c = new GameObject(typeof(T).Name).AddComponent<T>());
		Host.Frame(0.02f);
		return c;
	}

	[Fact]
	public void TheContinuousRecognizerReportsStartedEndedAndAFailureOnlyAfterAStart()
	{
		if (Fresh.Elsewhere()) return;
		var R = GestureRecognitionState.Ready;
		var S = GestureRecognitionState.Started;
		var I = GestureRecognitionState.InProgress;
		var F = GestureRecognitionState.Failed;
		var E = GestureRecognitionState.Ended;
		// A Failed before any start goes unreported, as does every Ready and InProgress. A Failed
		// after a start is reported, which gives S, E, S, F.
		Assert.Equal(new[] { S, E, S, F }, Heard(Built<DragRecognizer>(), new DragGesture(), F, R, S, I, E, R, S, I, F));
	}

	[Fact]
	public void TheDiscreteRecognizerReportsOnlyEnded()
	{
		if (Fresh.Elsewhere()) return;
		// A discrete recognizer reports only Ended and drops Started, InProgress and Failed.
		Assert.Equal(new[] { GestureRecognitionState.Ended }, Heard(Built<TapRecognizer>(), new TapGesture(),
			GestureRecognitionState.Started, GestureRecognitionState.InProgress, GestureRecognitionState.Failed, GestureRecognitionState.Ended));
	}

	[Fact]
	public void TotalMoveIsThePositionLessTheStart()
	{
		if (Fresh.Elsewhere()) return;
		var drag = new DragGesture { StartPosition = new Vector2(10, 10), Position = new Vector2(40, 25) };
		// 40 − 10 and 25 − 10 give (30, 15).
		Assert.Equal(new Vector2(30, 15), drag.TotalMove);
	}

	[Fact]
	public void AFingerEventReadsItsFingersPositionAndRefusesASet()
	{
		if (Fresh.Elsewhere()) return;
		var finger = new FingerGestures.Finger { Position = new Vector2(3, 4) };
		FingerEventB down = new FingerDownEvent();
		// Finger has no public setter, so it is set by reflection.
		typeof(FingerEventB).GetProperty("Finger").SetValue(down, finger);
		finger.Position = new Vector2(7, 8);
		// Position reads the finger live, so moving the finger after the event was made changes
		// it.
		Assert.Equal(new Vector2(7, 8), down.Position);
		// The reflection call wraps the setter's NotSupportedException in a
		// TargetInvocationException.
		var e = Assert.Throws<TargetInvocationException>(() => typeof(FingerEventB).GetProperty("Position").SetValue(down, Vector2.zero));
		Assert.IsType<NotSupportedException>(e.InnerException);
	}

	[Fact]
	public void TheRendererDrawsTemplatesOfTwoOrMorePointsAndBlinks()
	{
		if (Fresh.Elsewhere()) return;
		var template = new PointCloudGestureTemplate { Points = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) } };
		PointCloudGestureRenderer renderer = null;
		Host.Build(() =>
		{
			var go = new GameObject("Renderer");
			go.AddComponent<Animation>();
			renderer = go.AddComponent<PointCloudGestureRenderer>();
			renderer.GestureTemplate = template;
		});
		Host.Frame(0.02f);
		LineRenderer line = renderer.GetComponent<LineRenderer>();
		// The line is drawn in local space, using the template's points as they are.
		Assert.False(line.useWorldSpace);
		Assert.Equal(new Vector3[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) }, line.positions);
		// A one-point template is refused and leaves the old three-point line in place.
		Assert.False(renderer.Render(new PointCloudGestureTemplate { Points = { new Vector2(5, 5) } }));
		Assert.Equal(3, line.positions.Length);
		Assert.True(renderer.Render(new PointCloudGestureTemplate { Points = { new Vector2(5, 5), new Vector2(6, 6) } }));
		Assert.Equal(new Vector3[] { new Vector2(5, 5), new Vector2(6, 6) }, line.positions);
		Animation blink = renderer.animation;
		Assert.False(blink.isPlaying);
		// Blink starts the object's animation.
		renderer.Blink();
		Assert.True(blink.isPlaying);
	}

	[Fact]
	public void TheSamplesGiveTheirHelpTextToggleTheirLightsAndMeetTheZeroPlane()
	{
		if (Fresh.Elsewhere()) return;
		ToolboxFingerEventsSample lights = null;
		SampleBase drag = null;
		Host.Build(() =>
		{
			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(1, 2, -10);
			lights = new GameObject("Lights").AddComponent<ToolboxFingerEventsSample>();
			lights.light1 = lights.gameObject.AddComponent<Light>();
			lights.light2 = new GameObject("Light2").AddComponent<Light>();
			drag = new GameObject("Drag").AddComponent<ToolboxDragSample>();
			// The drag sample's help text starts as "old" so the test can show it gets replaced by
			// an empty string.
			drag.GetComponent<SampleUI>().helpText = "old";
		});
		Host.Frame(0.02f);
		Assert.StartsWith("This sample demonstrates the use of the toolbox scripts TBFingerDown", lights.UI.helpText);
		Assert.StartsWith("This sample demonstrates the use of various toolbox scripts", Built<ToolboxOneFingerGestureSample>().UI.helpText);
		Assert.Equal(string.Empty, drag.UI.helpText);
		// Each toggle flips only its own light.
		lights.SendMessage("ToggleLight1");
		Assert.False(lights.light1.enabled);
		Assert.True(lights.light2.enabled);
		lights.SendMessage("ToggleLight2");
		lights.SendMessage("ToggleLight1");
		Assert.True(lights.light1.enabled && !lights.light2.enabled);
		Vector2 screen = new Vector2(Screen.width * 0.8f, Screen.height * 0.3f);
		// GetWorldPos maps a screen point onto the z = 0 plane. Projecting it back must give the
		// same screen point to one decimal place.
		Vector3 world = SampleBase.GetWorldPos(screen);
		Assert.Equal(0f, world.z, 3);
		Vector3 back = Camera.main.WorldToScreenPoint(world);
		Assert.Equal(screen.x, back.x, 1);
		Assert.Equal(screen.y, back.y, 1);
	}
}
