/*
 * Asks a remote endpoint on Start whether ads should run and passes the yes/no answer to a
 * MobclixAdapter on the same GameObject. The static methods show or hide the native banner for the
 * current platform. OnAdShow and OnAdHide keep visibility in a static flag and forward the event
 * to whatever receiver SetReceiver stored. All state is static, so every instance shares it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AdManager : MonoBehaviour {
	private static GameObject receiver;
	
	private static bool adShown = false;
	
	private static string checkAdUrl = "http://www.adcheck.example/cia.php";
	private static string appId = "YOUR_APP_ID";
	
	void Start () {
		StartCoroutine(CheckAdAvaibility());
	}
	
	void OnDestroy() {
		HideBanner();
	}
	
	IEnumerator CheckAdAvaibility() {
		string deviceId = Utils.GetPhoneDeviceId();
		// Timezone and model are only sent on iPhone; on other platforms they go out as empty
		// values.
		string timezone = WWW.EscapeURL(Application.platform == RuntimePlatform.IPhonePlayer ? Utils.GetPhoneTimezone() : String.Empty);
		string model = WWW.EscapeURL(Application.platform == RuntimePlatform.IPhonePlayer ? Utils.GetPhoneModel() : String.Empty);
		
		
		string ver = "1.0";
		
		string url = checkAdUrl + "?a=" + appId + "&d=" + deviceId + "&s=" + timezone + "&m="  + model +"&v=" + ver;
		
		Debug.Log("Ad Request: " + url);
		
		WWW www = new WWW(url);
		// Suspends the coroutine until the download finishes, so the response is complete when it
		// is read.
		yield return www;
		
		string response = www.text;
		Debug.Log("Ad Response: " + response);
		
		bool show = false;
		
		if(response != null) {
			// Split() with no arguments splits on whitespace. For a response of "ok ad=1", show
			// becomes true. A later "ad=0" does not reset it. A non-numeric value makes int.Parse
			// throw, which ends the coroutine before the adapter is told anything.
			foreach (string line in response.Split()) {
				if (line.StartsWith("ad=")) {
						int code = int.Parse(line.Substring(3, line.Length - 3));
						if (code == 1) {
							show = true;
						}
				}
			}
		}
		
		// The adapter is called even when show is false, so it records that ads are disabled.
		MobclixAdapter adapter = GetComponent<MobclixAdapter>();
		if(adapter != null) {
			adapter.OnCheckAdAvailability(show);
		}
		
	}
	
	/// <summary>
	/// Platforms other than iPhone and Android do nothing.
	/// </summary>
	public static void ShowBanner() {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			MobclixBinding.ShowBanner();
		}else if(Application.platform == RuntimePlatform.Android) {
			AndroidPlugin.CallAndroidFunction("showAdView", null);			
		}
	}
	
	public static void HideBanner() {
		Debug.Log("HideBanner");
		
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			MobclixBinding.HideBanner(false);
		}else if(Application.platform == RuntimePlatform.Android) {
			AndroidPlugin.CallAndroidFunction("hideAdView", null);	
		}
		
	}
	
	public static void SetReceiver(GameObject _receiver) {
		receiver = _receiver;
	}
	
	public static bool IsAdShown() {
		return adShown;
	}
	
	public static void OnAdShow() {
		Debug.Log("AdManager - OnAdShow");
		adShown = true;
		
		if(receiver != null) {
			// DontRequireReceiver means there is no error if the receiver has no OnAdShow method.
			receiver.SendMessage("OnAdShow", null, SendMessageOptions.DontRequireReceiver);
		}

	}
	
	public static void OnAdHide() {
		Debug.Log("AdManager - OnAdHide");
		adShown = false;
		
		if(receiver != null) {
			receiver.SendMessage("OnAdHide", null, SendMessageOptions.DontRequireReceiver);			
		}
	}
	
}
