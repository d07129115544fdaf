using UnityEngine;
using Xunit;
using static Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene, built anew, through the host.
public class JobTests {
	public JobTests() => Build();

	static float X(string name) => GameObject.Find(name).transform.position.x;
	static bool Touched => Get<PosReset>("GUI_Con").touch;
	static bool Brake => Get<CameraRelativeControl>("Player").brakeFlg;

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
		GameObject.Find("GUI_CameraRot").transform.position = new Vector3(7, 0, 0);
		Frame();
		Frame();
		Assert.Equal(7, X("GUI_CameraRot"));
	}

	[Fact]
	public void BackKeyLoadsSelectOnAndroidWithNoFingerDown() {
		Input.keys.Add(KeyCode.Escape);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Frame();
		Assert.Null(Application.loadedLevelName);
		Application.platform = RuntimePlatform.Android;
		Frame(Finger(0, 0));
		Assert.Null(Application.loadedLevelName);
		Frame();
		Assert.Equal("select", Application.loadedLevelName);
	}
}
