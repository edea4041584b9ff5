/*
 * Acts on AdManager's availability answer. On iPhone it starts the binding and creates a 728x90
 * banner on pads or a 320x50 banner on phones: centered at the top in landscape, at the origin in
 * portrait. On Android it shows the ad view. Update rotates the iPhone banner when the screen
 * turns to the other landscape side. If autorotateAds is false, the object is destroyed after
 * setup, so that tracking stops.
 */
using UnityEngine;

public class MobclixAdapter : MonoBehaviour
{
	public bool autorotateAds = true;
	public bool isLandscape = true;
	public float refreshRate = 15.0f;
	
	private bool enableAd = false;
	
	private ScreenOrientation lastOrientation;
	
    public void OnCheckAdAvailability (bool show) {
				enableAd = show;
			
				Debug.Log("Ad - OnCheckAdAvailability: " + show); 
			
			
				if(enableAd == true) {
					if(Application.platform == RuntimePlatform.IPhonePlayer) {
			
					MobclixBinding.start();
		        	if(isLandscape){
						if(isPad()) 
							MobclixBinding.createBanner(MobclixBannerType.iPad_728x90,(Screen.width-728)*.5f,0);
						else
							MobclixBinding.createBanner(MobclixBannerType.iPhone_320x50,(Screen.width-320)*.5f,0);
						MobclixBinding.rotateToOrientation(DeviceOrientation.LandscapeLeft);
						lastOrientation = ScreenOrientation.LandscapeLeft;
					}else{
						if(isPad()) 
							MobclixBinding.createBanner(MobclixBannerType.iPad_728x90,0,0);
						else
							MobclixBinding.createBanner(MobclixBannerType.iPhone_320x50,0,0);
					}
		       		MobclixBinding.setRefreshTime(refreshRate);
				}else if(Application.platform == RuntimePlatform.Android){
					AndroidPlugin.CallAndroidFunction("showAdView", null);
				}
	        
				        	
				if(!autorotateAds) {
		        	Destroy(gameObject);	
				}
		
				}
    }
   
    void Update(){
		if(Application.platform == RuntimePlatform.IPhonePlayer){
        // Acts only when the orientation differs from the last recorded one. In landscape mode
        // only the two landscape sides trigger a rotation, and any other orientation is just
        // recorded.
        if(enableAd && lastOrientation != Screen.orientation){
			if(isLandscape){
        	if(Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight){
				MobclixBinding.rotateToOrientation((Screen.orientation == ScreenOrientation.LandscapeLeft)?DeviceOrientation.LandscapeLeft:DeviceOrientation.LandscapeRight);
			}}
			lastOrientation = Screen.orientation;
		}
		}
    }
	
	/// <summary>
	/// Treats a first-generation iPad, or a screen width of 1024 or 768 pixels, as a pad.
	/// </summary>
	private bool isPad(){
		if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || 
           Screen.width == 1024 ||
            Screen.width == 768)
            return true;
		return false;
	}
}
