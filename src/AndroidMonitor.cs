/*
 * Mirrors the Android system auto-rotate setting onto Unity's screen orientation. Awake resolves
 * the current activity's content resolver and the Settings.System key once through JNI, and packs
 * them as the arguments for getInt. Update then reads the setting every frame and switches between
 * auto-rotation and the orientation Unity currently reports.
 */
using UnityEngine;



public class AndroidMonitor : MonoBehaviour {

	private const int FRAME_COUNT = 30;
	private AndroidJavaClass jcUnityPlayer;
	private AndroidJavaClass jcSystem;
	private AndroidJavaObject joCurrentActivity;
	private AndroidJavaObject joContentResolver;
	private AndroidJavaObject joACCELEROMETER_ROTATION;
	private object[] getIntParams;
	private int frame;

	void Awake () {
		jcUnityPlayer = new AndroidJavaClass("com/unity3d/player/UnityPlayer");
		jcSystem = new AndroidJavaClass("android/provider/Settings$System");

		joCurrentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		joContentResolver = joCurrentActivity.Call<AndroidJavaObject>("getContentResolver");

		joACCELEROMETER_ROTATION = jcSystem.GetStatic<AndroidJavaObject>("ACCELEROMETER_ROTATION");
		getIntParams = new object[] { joContentResolver, joACCELEROMETER_ROTATION };
		frame = 0;
	}

	void Update () {
		// The counter runs 0 to 29: at 29 the increment gives 30, which wraps to 0.
		if (frame++ != 0)
			frame %= FRAME_COUNT;

		int autoRotate = jcSystem.CallStatic<int>("getInt", getIntParams);

		if (autoRotate == 1) {
			Screen.orientation = ScreenOrientation.AutoRotation;
		} else {
			Screen.orientation = Screen.orientation;
		}
	}
}
