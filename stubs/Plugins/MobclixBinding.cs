// Stand-in for the iOS Mobclix ad plug-in binding (not the vendor's code): no ad network behind
// it. It keeps the banner's state (started, created, shown, type, position, orientation, refresh
// time) in public static fields that tests read, and logs each call.
using UnityEngine;

public enum MobclixBannerType
{
	iPhone_320x50,
	iPad_728x90
}

public class MobclixBinding
{
	public static bool started;
	public static bool bannerCreated;
	public static bool bannerShown;
	public static MobclixBannerType bannerType;
	public static float bannerX;
	public static float bannerY;
	public static DeviceOrientation orientation;
	public static float refreshTime;

	public static void start()
	{
		started = true;
		Debug.Log("Mobclix: start");
	}

	// A new banner is shown at once.
	public static void createBanner(MobclixBannerType type, float xPos, float yPos)
	{
		bannerCreated = true;
		bannerShown = true;
		bannerType = type;
		bannerX = xPos;
		bannerY = yPos;
		Debug.Log("Mobclix: banner " + type + " at " + xPos + ", " + yPos);
	}

	public static void rotateToOrientation(DeviceOrientation orientation)
	{
		MobclixBinding.orientation = orientation;
		Debug.Log("Mobclix: rotate to " + orientation);
	}

	public static void setRefreshTime(float refreshTime)
	{
		MobclixBinding.refreshTime = refreshTime;
		Debug.Log("Mobclix: refresh every " + refreshTime + " s");
	}

	// Shows the banner again if one was created.
	public static void ShowBanner()
	{
		bannerShown = bannerCreated;
		Debug.Log("Mobclix: show banner");
	}

	// Hides the banner; true also removes it.
	public static void HideBanner(bool destroy)
	{
		bannerShown = false;
		if (destroy) {
			bannerCreated = false;
		}
		Debug.Log("Mobclix: hide banner");
	}
}
