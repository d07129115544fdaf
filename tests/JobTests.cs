/*
 * xUnit checks that drive the scene scripts through Host and read positions and flags back. xUnit
 * makes a new JobTests for each test, so the constructor stores stage 1 and rebuilds the scene
 * every time. The clock, touches and Application.platform carry over from earlier tests. All tests
 * share Host's static state, which is why the assembly turns parallel runs off.
 */
using UnityEngine;
using Xunit;
using static Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
	public JobTests() {
		PlayerPrefs.SetInt("selectStage", 1);
		Build();
	}

	static float X(string name) => GameObject.Find(name).transform.position.x;
	static bool Touched => Get<PosReset>("GUI_Con").touch;
	static bool Brake => Get<CameraRelativeControl>("Player").brakeFlg;
	static ConHuman Human => Get<ConHuman>("Human");

	[Fact]
	public void SlideFollowsFingerAndFlagsTouchUntilLifted() {
		Frame(Finger(1, -3));
		Assert.Equal(1, X("GUI_Con"));
		Assert.True(Touched);
		Frame(Finger(1, -3, TouchPhase.Ended));
		Assert.False(Touched);
	}

	[Theory]
	[InlineData(3.5f, 2)]
	[InlineData(-3.5f, -2)]
	public void SlideStopsTwoFromRest(float finger, float stop) {
		Frame(Finger(finger, -3));
		Assert.Equal(stop, X("GUI_Con"));
	}

	[Fact]
	public void AttackSetsBrakeUntilLifted() {
		Frame(Finger(6, 3));
		Assert.True(Brake);
		Frame(Finger(6, 3, TouchPhase.Canceled));
		Assert.False(Brake);
	}

	[Fact]
	public void NoFingerPutsControlsBackAndReleasesBrake() {
		Frame(Finger(3.5f, -3), Finger(6, 3));
		GameObject.Find("GUI_CameraRot").transform.position = new Vector3(7, 0, 0);
		Frame();
		Frame();
		Assert.Equal(0, X("GUI_Con"));
		Assert.Equal(5, X("GUI_CameraRot"));
		Assert.False(Brake);
	}

	[Fact]
	public void LoopFlgFalseEndsTheResetLoopAndPutsSlideBack() {
		Frame(Finger(3.5f, -3));
		Get<ConChara2>("Controls").loopFlg = false;
		Frame(Finger(3.5f, -3));
		Frame(Finger(3.5f, -3));
		Assert.Equal(0, X("GUI_Con"));
	}

	[Fact]
	public void BackKeyLoadsSelectOnAndroidWithNoFingerDown() {
		Input.keys.Add(KeyCode.Escape);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Frame();
		Assert.Null(Application.loadedLevelName);
		Application.platform = RuntimePlatform.Android;
		// A finger down holds the back key off; the next frame with no finger loads select.
		Frame(Finger(0, 0));
		Assert.Null(Application.loadedLevelName);
		Frame();
		Assert.Equal("select", Application.loadedLevelName);
	}

	[Fact]
	public void GroundTileJumps480() => Assert.Equal(490, Enter("stage", 10).transform.position.z);

	[Theory]
	[InlineData(19, 1110)]
	[InlineData(20, 2110)]
	public void ObstacleJumpsFurtherFromStage20(int stage, float z) {
		PlayerPrefs.SetInt("selectStage", stage);
		// Rebuilt after storing the stage; stage 19 moves the obstacle from 10 to 1110, and stage
		// 20 moves it to 2110.
		Build();
		Assert.Equal(z, Enter("stageObj", 10).transform.position.z);
	}

	[Theory]
	[InlineData(1800, true)]
	[InlineData(1801, false)]
	public void ObstaclePastClearLineLess100IsRemoved(float z, bool kept) => Assert.Equal(kept, GameObject.scene.Contains(Enter("stageObj", z)));

	[Fact]
	public void EnemyIsRemovedAndOtherTagsLeftAlone() {
		Assert.DoesNotContain(Enter("enemy", 10), GameObject.scene);
		Assert.Contains(Enter("Untagged", 10), GameObject.scene);
	}

	// One frame from (x, 0, 20 + z) with these moves: where it ends, less its starting z.
	static Vector3 Walk(float x, float z, float moveX, float moveY) {
		Human.transform.position = new Vector3(x, 0, 20 + z);
		Human.moveX = moveX;
		Human.moveY = moveY;
		Frame();
		return Human.transform.position + new Vector3(0, 0, -20);
	}

	[Theory]
	[InlineData(5, 3, 0.1f)]
	[InlineData(3, -4, 0.08f)]
	public void WandersAtSpeedTimesLargerAxis(float moveX, float moveY, float step) => Assert.Equal(step, Walk(0, 0, moveX, moveY).magnitude, 4);

	[Theory]
	[InlineData(25.5f, 0, 5, 0, 24.1f, 0)]
	[InlineData(-25.5f, 0, -5, 0, -24.1f, 0)]
	[InlineData(0, 5.5f, 0, 5, 0, 4.1f)]
	[InlineData(0, -5.5f, 0, -5, 0, -4.1f)]
	public void TurnsBackOneInsideTheLimits(float x, float z, float moveX, float moveY, float endX, float endZ) {
		var end = Walk(x, z, moveX, moveY);
		Assert.Equal(endX, end.x, 4);
		Assert.Equal(endZ, end.z, 4);
		Assert.Equal(-moveX, Human.moveX);
		Assert.Equal(-moveY, Human.moveY);
	}

	[Fact]
	public void ObstacleReversesBothAxes() {
		Enter(Human.gameObject, Make("Rock", "stageObj", 0, 0, 0, typeof(Collider)));
		Assert.Equal(-5, Human.moveX);
		Assert.Equal(-3, Human.moveY);
	}

	[Fact]
	public void FacesTheWayItMovedAndKeepsItStandingStill() {
		Walk(0, 0, 0, -5);
		Assert.Equal(-1, Human.transform.forward.z, 4);
		// A zero move leaves forward as it was, pointing along -z.
		Assert.Equal(0, Walk(0, 0, 0, 0).magnitude);
		Assert.Equal(-1, Human.transform.forward.z, 4);
	}
}
