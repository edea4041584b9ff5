/*
 * Tracks an in-game SMS top-up from the moment it is submitted until the diamonds are credited,
 * and stays alive across scene loads as a single scene object. OnPaymentCommit posts the order and
 * keeps the phone and amount. OnPaymentSended reads the trade id from an OK reply and starts
 * polling. HandleTimerElapsed then calls CheckPaymentResult once a second, and OnPaymentCheck
 * credits diamonds when the status reads 1. The pending trade id is written to PlayerPrefs on quit
 * and read back in Awake, so an order still open is queried once more on the next launch.
 */
using System;
using System.Timers;
using System.Collections;
using System.Text;

using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class BackgroundService : MonoBehaviour, WWWListener
{
	/// <summary>
	/// Both counters are -1 while no polling runs; StartCheckPayment sets them to 0, and
	/// OnApplicationQuit tests totalTime &gt;= 0 to see whether polling is live.
	/// </summary>
	private int secondsCount = -1;
	private int totalTime = -1;
	
	/// <summary>
	/// Set by the first status 1 reply, so later replies for the same order add nothing more; it
	/// also ends the polling loop.
	/// </summary>
	private bool paymentIsOK = false;
	private string tradeId;
	private string phone;
	private string money;
	
	private String[] sep = { "$" };
	
	private static BackgroundService instance = null;
	/// <summary>
	/// Finds the object named BackgroundService at the scene root on first use and caches its
	/// component; returns null if no such object exists. OnDestroy clears the cache so the next
	/// call looks it up again.
	/// </summary>
	public static BackgroundService GetInstance()
	{
		if (instance == null)
		{
			GameObject go=GameObject.Find("/BackgroundService");
            if(null != go)
            {
                instance = go.GetComponent<BackgroundService>();
            }
		}
		return instance;
	}
	
	void Awake()
	{
        DontDestroyOnLoad(transform.gameObject);
		Screen.orientation = ScreenOrientation.AutoRotation;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GameData.GetInstance().SetMacAddress(Utils.GetPhoneDeviceId());
            GameData.GetInstance().SetPhoneName(Utils.GetPhoneModel());
        }
		
		// A trade id saved by OnApplicationQuit means an order was still open, so one query is
		// sent right away.
		tradeId = PlayerPrefs.GetString("tradeId",string.Empty);
		if (tradeId != null && !tradeId.Equals(string.Empty)) 
		{
			CheckPaymentResult();
		}
	}

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(CheckAndroidPhone());
        }
    }

    public IEnumerator CheckAndroidPhone()
    {
        // Yielding once moves the plugin call to after Start has returned.
        yield return new WaitForSeconds(0.0f);
        AndroidPlugin.CallAndroidFunction("checkPhoneInfo", null);
    }
	
	public void ShowShopDialog()
	{
		AndroidPlugin.CallAndroidFunction("showDialog","SELECT_PAYMENT_PLATFORM");
	}	
	
	void OnDestroy()
	{
		instance = null;
		
	}
	
	public void OnPaymentCommit(string jsonContent)
	{
		Debug.Log("OnPaymentCommit : "+jsonContent);
		
		JObject json = JObject.Parse(jsonContent);
		
		Debug.Log("phone : "+json.Property("phone").Value.ToString());
		
		phone = json.Property("phone").Value.ToString();
		money = json.Property("value").Value.ToString();
		
		// jsonContent is forwarded unchanged; phone and money stay in fields for the later status
		// query and the top-up event.
		StartCoroutine(WWWConnection.DoPostConnection("http://payments.example:8094/topup/smspay",jsonContent,this,
            WWWConnection.REQUEST_PAYMENT));
	}
	
	public void OnPaymentSended(String result,string content)
	{
		if (result.Equals("Success")) 
		{
			Debug.Log("OnPaymentSended : "+content);
			
			JObject json = JObject.Parse(content);
			
			Debug.Log("value : "+json.Property("result").Value.ToString());
			
			
			// Only an OK reply that carries a data object yields a trade id; any other reply
			// leaves polling off.
			if (json.Property("result").Value.ToString().Equals("OK"))
			{
				JObject data = JObject.Parse(json.Property("data").Value.ToString());
				
				
				if (data != null) 
				{
					tradeId = data.Property("trade_id").Value.ToString();
				
				
					StartCheckPayment();						
				}
			
			}
			
		
			
		}
		
		
	}
	
	public void OnPaymentCheck(string result,string content)
	{
		if (result.Equals("Success")) 
		{
			Debug.Log("OnPaymentCheck : "+content);
			
			JObject json = JObject.Parse(content);
			
			Debug.Log("value : "+json.Property("result").Value.ToString());
			
			if (json.Property("result").Value.ToString().Equals("OK"))
			{
				JObject data = JObject.Parse(json.Property("data").Value.ToString());
			
				if (data != null) 
				{
					int diamonds = int.Parse(data.Property("value").Value.ToString());
					int status = int.Parse(data.Property("status").Value.ToString());
			
					
					// One query goes out every second, so several can be in flight at once; this
					// guard makes only the first status 1 reply add diamonds.
					if (status == 1 && !paymentIsOK) 
					{
						paymentIsOK = true;
						tradeId = null;
						PlayerPrefs.SetString("tradeId",null);
						
						//友盟归零统计充值数额和个数
						AndroidPlugin.CallAndroidFunction(
                            "onUMengTopupEvent",money+","+diamonds);
						//友盟归零统计充值数额和个数完毕
						
						GameData.GetInstance().SetDiamond(GameData.GetInstance().GetDiamond()+diamonds);
						GameData.GetInstance().Save(null);
						
						if (GameObject.Find("Shop Menu")!=null)
						{
							ShopMenu menu = GameObject.Find("Shop Menu").GetComponent<ShopMenu>();
							if (menu != null)
							{
								menu.UpdateTotalDiamond();
							}
						}
						Debug.Log("Payment result : OK ");
					}
				}
			}
		}
		else 
		{
			// A failed request sets paymentIsOK to false, so the timer keeps querying.
			paymentIsOK = false;
		}
		
	}
	
	public void StartCheckPayment()
	{
		
		try
		{
			
            paymentIsOK = false;
            // Zeroing both counters restarts the one-hour window for each new order.
            secondsCount = 0;
            totalTime = 0;
            // Unity's API is main-thread only: the checks run on the frame loop, once a second.
            InvokeRepeating("HandleTimerElapsed", 1, 1);
		}
		catch (System.Exception ex)
		{
			Debug.Log("ThreadTimer method:\r\n"+ex.Message);
		}
	}
		
	/// <summary>
	/// Runs once a second. Queries begin on the fourth tick and then repeat on every tick, because
	/// secondsCount is never reset inside the loop: ticks 1 to 3 send nothing, and ticks 4, 5 and 6
	/// each send one. After 3600 ticks, or once paymentIsOK is set, it cancels itself, marks the
	/// counters idle and drops the saved trade id.
	/// </summary>
	private void HandleTimerElapsed()
	{   
        try
        {
            secondsCount++;
            totalTime ++;

            if (totalTime <= (60 * 60) && !paymentIsOK)
            {
                if (secondsCount >= 4)
                {
                    CheckPaymentResult();
                 }
            }
            else
            {
                secondsCount = -1;
                totalTime = -1;
                CancelInvoke("HandleTimerElapsed");

                tradeId = null;
                PlayerPrefs.SetString("tradeId",null);

                if(paymentIsOK)
					Debug.Log("Thread Stop !");
            }
        }
        catch(System.Exception ex)
        {
            Debug.Log("HandleTimerElapsed method:\r\n" + ex.Message);
        }
	}

    public void CheckPaymentResult()
    {
        // Builds the query from the phone and tradeId fields; the REQUEST_PAYMENT_CHECK tag marks
        // the reply as a status check.
        string content = PlayerConnectionUtils.GetCheckSMSPaymentString(phone,tradeId);
        StartCoroutine(WWWConnection.DoPostConnection("http://payments.example:8094/topup/smspayquery",
            content,this,WWWConnection.REQUEST_PAYMENT_CHECK)); 
    }
	
	public void OnApplicationQuit()
	{
		// Stops polling if it is live and keeps the trade id in PlayerPrefs, so Awake on the next
		// launch can ask about it again.
		if (totalTime >= 0)
		{
			secondsCount = -1;
            totalTime = -1;
            CancelInvoke("HandleTimerElapsed");
		}
		
		if (tradeId != null)
		{
			PlayerPrefs.SetString("tradeId",tradeId);
            tradeId = null;
		}
	}	
}
