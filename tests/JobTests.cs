/*
 * Drives the example's host from xUnit. Each test builds a fresh board or quiz scene with
 * Host.Board or Host.Quiz and feeds commands through Play. It then checks the text they print
 * (show listings, Log and ExternalEval lines) or the transforms and components of objects found by
 * name. Play swaps Console output for a fresh writer, so each call returns only what its own
 * commands printed. The constructor first puts the scripts' static switches back, since
 * Scene.Clear does not reset them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Each test plays a scene of the example with its commands. The scripts' statics are shared, so the
// tests, all in this class, run one at a time.
public class JobTests {
	public JobTests() {
		Main.move = false;
		TBDragToMove.DragPlaneCollider = null;
		TBTwistToRotate.Axis = TBTwistToRotate.RotationAxis.X;
	}

	static string Play(params string[] commands) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		foreach (string command in commands) Host.Run(command);
		return output.ToString();
	}

	static Transform Of(string name) { return GameObject.Find(name).transform; }

	static bool Taps() { return GameObject.Find("Main Camera").GetComponent<TapRecognizer>().enabled; }

	[Fact]
	public void TouchingInfoHidesItAndTurnsMainOnTouchingElsewhereKeepsIt() {
		Host.Board();
		// Touching Board shows the help control but leaves Info up; touching Info shows it too,
		// and no active Info is left to find.
		Assert.Contains("klaustukas", Play("touch Board", "show"));
		Assert.True(GameObject.Find("Info").active);
		Host.Board();
		Assert.Contains("klaustukas", Play("touch Info", "show"));
		Assert.Null(GameObject.Find("Info"));
	}

	// Holds right, up and down in turn: 1 degree sideways and 0.4 up a frame, the height kept in 10..80.
	static void Orbit(string right, string up, string down) {
		// Thirty held frames turn the yaw to -30, printed as 330, and ten raise the pitch from 30
		// to 34. Then 200 more frames up would pass 80 and 300 down would pass 10, so both stop at
		// those limits.
		Play("hold " + right + " 30", "hold " + up + " 10");
		Transform cam = Of("Main Camera");
		Assert.Equal(new Vector3(34, 330, 0).ToString(), cam.eulerAngles.ToString());
		// The target sits at the origin in both scenes, so the position is just the turned 5-unit
		// offset.
		Assert.Equal((Quaternion.Euler(34, -30, 0) * new Vector3(0, 0, -5)).ToString(), cam.position.ToString());
		Play("hold " + up + " 200");
		Assert.Equal(80, cam.eulerAngles.x, 3);
		Play("hold " + down + " 300");
		Assert.Equal(10, cam.eulerAngles.x, 3);
	}

	[Fact]
	public void MainArrowsOrbitTheCameraAroundBoard() {
		Host.Board();
		Play("touch Info");
		Orbit("765 425", "735 375", "735 475");
	}

	[Fact]
	public void CameraOrbitArrowsOrbitTheCameraAroundPlayer() {
		Host.Quiz();
		Orbit("790 460", "720 400", "720 500");
	}

	[Fact]
	public void ClampAngleWrapsOnceThenClamps() {
		// 370 wraps to 10 and -370 to -10. 730 wraps only once, to 370, which is inside 0..720.
		// 360 is left as it is.
		foreach (Func<float, float, float, float> clamp in new Func<float, float, float, float>[] { Main.ClampAngle, CameraOrbit.ClampAngle }) {
			Assert.Equal(10, clamp(370, 0, 360));
			Assert.Equal(-10, clamp(-370, -360, 0));
			Assert.Equal(370, clamp(730, 0, 720));
			Assert.Equal(360, clamp(360, 0, 360));
		}
	}

	[Fact]
	public void StripPictureSpawnsItsPartAndTheWheelReachesTheLast() {
		Host.Board();
		// Four wheel steps move the strip 240 pixels, so the click at 650 lands on the last
		// picture, 13.
		Play("touch Info", "click 37 540", "scroll 400 550 4", "click 650 540");
		GameObject part = GameObject.Find("0(Clone)");
		Assert.Equal(new Vector3(0, 0.7f, 0), part.transform.position);
		Assert.False(part.collider.isTrigger);
		Assert.True(part.rigidbody.useGravity);
		Assert.Equal(new float[] { 1000, 1000, 0.1f }, new float[] { part.rigidbody.drag, part.rigidbody.angularDrag, part.rigidbody.mass });
		Assert.NotNull(part.GetComponent<TBDragToMove>());
		Assert.NotNull(part.GetComponent<TBTwistToRotate>());
		Assert.NotNull(GameObject.Find("13(Clone)"));
	}

	[Fact]
	public void MoveButtonsDragPartsAcrossPlaneThenPlane2() {
		Host.Board();
		// Move mode drags across Plane, keeping y at 0. The button at 80 240 picks Plane2, the
		// upright plane z = 0, where the drag lifts the part.
		Play("touch Info", "click 37 540", "click 50 160", "drag 0(Clone) 500 300");
		Assert.True(Main.move);
		Assert.Equal(0, Of("0(Clone)").position.y, 3);
		Play("click 80 240", "drag 0(Clone) 300 200");
		Assert.Equal(0, Of("0(Clone)").position.z, 3);
		Assert.True(Of("0(Clone)").position.y > 0.5f);
	}

	[Fact]
	public void RotateButtonsTwistPartsAboutXThenY() {
		Host.Board();
		Play("touch Info", "click 37 540", "click 30 350", "twist 0(Clone) 45", "click 80 440", "twist 0(Clone) -45");
		// 45 degrees about x, then -45 about y, read back as (45, 315, 0).
		Assert.Equal(new Vector3(45, 315, 0).ToString(), Of("0(Clone)").eulerAngles.ToString());
	}

	[Fact]
	public void HelpHidesButtonsShowsInfoAndTouchingInfoBringsThemBack() {
		Host.Board();
		string help = Play("touch Info", "click 750 130", "show");
		Assert.DoesNotContain("buttonFoto", help);
		Assert.True(GameObject.Find("Info").active);
		// Help hides the buttons but turns taps on; touching Info again brings the buttons back.
		Assert.True(Taps());
		Assert.Contains("buttonFoto", Play("touch Info", "show"));
	}

	[Fact]
	public void DeleteButtonTurnsTapsOn() {
		Host.Board();
		Play("touch Info");
		Assert.False(Taps());
		Play("click 30 30");
		Assert.True(Taps());
	}

	[Fact]
	public void SnapshotPrintsThePngOfTheScreenWithoutButtonsForOneAndAHalfSeconds() {
		Host.Board();
		string shot = Play("touch Info", "click 740 30", "show");
		Assert.Contains("Log: True", shot);
		Assert.DoesNotContain("buttonFoto", shot);
		// The PNG comes base64-encoded inside the ExternalEval popup script. Its bytes 16 to 23
		// are the header's big-endian width and height, 800 by 600, the resolution Scene.Clear
		// sets.
		byte[] png = Convert.FromBase64String(shot.Split("ExternalEval: function popupwindow")[1].Split("base64,")[1].Split('"')[0]);
		Assert.Equal(new byte[] { 0, 0, 3, 32, 0, 0, 2, 88 }, png[16..24]);
		// The buttons are still hidden at 1.4 seconds and are back by 1.6.
		Assert.DoesNotContain("buttonFoto", Play("wait 1.4", "show"));
		Assert.Contains("buttonFoto", Play("wait 0.2", "show"));
	}

	[Fact]
	public void PieceFollowsTheMouseInMoveModeOnly() {
		Host.Board();
		Play("touch Info", "drag Piece 500 300");
		// Outside move mode the drag leaves Piece where Board put it.
		Assert.Equal(new Vector3(1, 0.5f, 1), Of("Piece").position);
		Play("click 50 160", "drag Piece 500 300");
		Assert.Equal(new Vector3(1.075f, 0.5f, 0.139f).ToString(), Of("Piece").position.ToString());
	}

	// Just outside each edge, a press slides Piece once toward the centre, and then it stays inside.
	[Fact]
	public void PieceOutsideTheBoardSlidesBackAndStopsFollowing() {
		Host.Board();
		Play("touch Info", "click 50 160");
		foreach (Vector3 outside in new Vector3[] { new Vector3(3.3f, 0.5f, 1), new Vector3(-3.28f, 0.5f, 1), new Vector3(1, 0.5f, 2.9f), new Vector3(1, 0.5f, -3.23f) }) {
			Of("Piece").position = outside;
			Play("drag Piece 400 300");
			// The whole ten-step drag ends only 0.04 from the start, so the pointer has no effect
			// after the slide.
			Assert.Equal(Vector3.MoveTowards(outside, new Vector3(0, 0.5f, 0), 0.04f), Of("Piece").position);
		}
	}

	[Fact]
	public void HeightButtonsSetPieceHeight() {
		Host.Board();
		Play("click 110 310");
		// Each button sets the height outright: 0.784, then about 0.385, then 0.001, with x and z
		// untouched.
		Assert.Equal(new Vector3(1, 0.784f, 1), Of("Piece").position);
		Play("click 120 370");
		Assert.Equal(0.3852122f, Of("Piece").position.y);
		Play("click 120 490");
		Assert.Equal(0.001f, Of("Piece").position.y);
	}

	[Fact]
	public void QuizAsksWhileTheClipPlaysThenTakesOnlyTheRightAnswer() {
		Host.Quiz();
		string asking = Play("enter Zone", "show");
		Assert.Contains("Titrai \"Kiek", asking);
		Assert.DoesNotContain("buttonLeft", asking);
		string answers = Play("wait 3.1", "show");
		Assert.DoesNotContain("Titrai", answers);
		// Three 100-pixel buttons sit side by side. Clicks at x 350 and 450 hit "2" and "3", and y
		// 515 falls inside 500..533 from the top.
		Assert.Contains("buttonLeft \"2\" (308.3, 500, 100, 33.3)\nbuttonLeft \"3\" (408.3, 500, 100, 33.3)\nbuttonLeft \"4\" (508.3, 500, 100, 33.3)", answers);
		string wrong = Play("click 350 515", "show");
		Assert.DoesNotContain("Teisingai", wrong);
		Assert.Contains("buttonLeft", wrong);
		string right = Play("click 450 515", "show");
		Assert.Contains("Log: Teisingai", right);
		Assert.DoesNotContain("buttonLeft", right);
	}
}
