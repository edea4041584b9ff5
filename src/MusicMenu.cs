/*
 * Drives the title menu. Start parks the two sound toggle buttons below the settings button, syncs
 * their toggle states from SoundManager and, on iPhone only, tries a Game Center login. Update
 * handles the back key, shows the sound buttons only while they are at or above this object's
 * height, and brightens the Game Center button once a login completes. The remaining methods slide
 * the sound buttons, swap the about panel in and out, or set LoadingScript.levelName and load the
 * Loading scene.
 */
using UnityEngine;
using System.Collections;

public class MusicMenu : MonoBehaviour
{
	//声名三个标准音button的属性让外界添加
    public GameObject ButtonBgTop;
	public GameObject BgSoundButton;
	public GameObject SfxButton;
    public GameObject musicSettingBtn;
	
	public GameObject opening;
	private bool isMenuActive;
	
	private Vector3 startPos;
	private Vector3 endPos;
	
	private Vector3 followVelocity= Vector3.zero;
	
	public GameObject AboutLayer;
	
	public GameObject gameCenterButton;
	private bool gameCenterLoggedIn;
	
	public UIStateToggleBtn bsButton;
	public UIStateToggleBtn sfButton;
	
	private bool bPlayPressed;
	
	void Start ()
    {
		startPos = SfxButton.transform.position;
		endPos = SfxButton.transform.position + new Vector3(0,10,0);
		
		BgSoundButton.renderer.enabled = false;
		BgSoundButton.transform.position = musicSettingBtn.transform.position + new Vector3(0,-11,0);
		
		SfxButton.renderer.enabled = false;
		SfxButton.transform.position = musicSettingBtn.transform.position + new Vector3(0,-15,0);
		
		// Toggle state 0 matches a sound flag that is on and 1 a flag that is off, so each button
		// shows the current SoundManager setting.
		bsButton.SetToggleState(SoundManager.bgSoundB ? 0 : 1);
		sfButton.SetToggleState(SoundManager.sfSound ? 0 : 1);
		
		isMenuActive = false;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			gameCenterButton.active = true;
			gameCenterLoggedIn = false;
			// Login is only attempted when Game Center and the network are both available. If the
			// login succeeds later, Update notices it and refreshes the button.
			if (!GameCenterManager.IsLoggedIn())
			{
				if (GameCenterManager.IsAvailable() && Utils.IsNetworkAvailable())
				{
					GameCenterManager.Login();
				}
			}
			else
			{
				gameCenterLoggedIn = true;
			}
			
			UpdateGameCenterButton();
		}
		else
		{
			gameCenterButton.active = false;
		}
		
	}
	
	void Update ()
	{
	    if(Input.GetKeyDown(KeyCode.Escape))
	    {
	        // Back closes the about panel if it is open; otherwise it quits the application.
	        if(AboutLayer.active)
	        {
	            onAboutBackBtnClick();
	        }
	        else
	            Application.Quit();
	    }
		
		// Because the parked positions lie below this object, the sound buttons stay invisible
		// until they slide up past it.
		if (BgSoundButton.transform.position.y >= this.transform.position.y)
		{
			BgSoundButton.renderer.enabled = true;
			SfxButton.renderer.enabled = true;
		}
		else
		{
			BgSoundButton.renderer.enabled = false;
			SfxButton.renderer.enabled = false;
		}
		
		if (gameCenterButton.active && !gameCenterLoggedIn && GameCenterManager.IsLoggedIn())
		{
			gameCenterLoggedIn = true;
			UpdateGameCenterButton();
		}
	}
	
	void onMusicSettingBtnClick()
	{
		if (!isMenuActive)
		{
			// Slides the sound buttons over one second, either to their shown heights (y 0.6 and
			// -2.4) or back down to hidden ones (y -17 and -13). isMenuActive records which way
			// they went last.
			iTween.MoveTo(SfxButton,iTween.Hash("y", 0.6f, "time",1,"delay",0));
			iTween.MoveTo(BgSoundButton,iTween.Hash("y", -2.4f, "time",1,"delay",0));
			
			isMenuActive = true;
		}
		else if (isMenuActive)
		{
			iTween.MoveTo(SfxButton,iTween.Hash("y", -17, "time",1,"delay",0));
			iTween.MoveTo(BgSoundButton,iTween.Hash("y", -13, "time",1,"delay",0));
			
			isMenuActive = false;
		}
	}
	
	void onPlayBtnClick ()
	{   LoadingScript.levelName = "LevelScene";
		Application.LoadLevel("Loading");
	}
	
	void onAboutBackBtnClick()
	{
	    StartCoroutine(AboutLayerCloseAnim());
	}
	
	void OnGameCenterBtnClick()
	{
		if (gameCenterLoggedIn)
		{   
			Debug.Log("Show Leader Board");
			GameCenterManager.ShowLeaderBoard();
		}
	}
	
	//设置背景音乐
	void SetBgMusic()
	{
		// Background music state is read from the flag that SoundManager.SetBackSound keeps.
		SoundManager.SetBackSound(!SoundManager.bgSoundB);
	}
	
	//设置音效
	void SetFxMusic()
	{
		// The flag is flipped first, and then its new value is handed to SoundManager.
		SoundManager.sfSound = !SoundManager.sfSound;
		SoundManager.SetSfSound(SoundManager.sfSound);
	}
	
	void onContinueBtnClick()
	{
		LoadingScript.levelName = GameData.GetInstance().GetCurLevelInfo().GetLevelName();
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// 关于板子出来
	/// </summary>
	void onInfoBtnClick()
	{
		if (!AboutLayer.active)
		{
			AboutLayer.SetActiveRecursively(true);
		}
		// Rotating the panel to z 0 brings it in. setBgSceneDeactive hides the background scene
		// once the one-second turn is over.
		iTween.RotateTo(AboutLayer,iTween.Hash("z", 0, "time", 1,"easetype", iTween.EaseType.easeInOutBack));
		Invoke("setBgSceneDeactive",1f);
	}
	
	/// <summary>
	/// 关于板子旋转回去
	/// </summary>
	/// <returns>
	/// The close anim.
	/// </returns>
	IEnumerator AboutLayerCloseAnim()
	{
		float duration = 1f;
		// If the panel is closed within its first second, the pending hide is cancelled here.
		// Otherwise it could switch the background off after this method has turned it back on.
		CancelInvoke("setBgSceneDeactive");
		opening.SetActiveRecursively(true);
		iTween.RotateTo(AboutLayer,iTween.Hash("z", 90, "time", duration,"easetype", iTween.EaseType.easeInOutBack));
		yield return new WaitForSeconds(duration);
		AboutLayer.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Once the about panel has turned in, the title's background scene behind it is switched off;
	/// AboutLayerCloseAnim switches it on again.
	/// </summary>
	void setBgSceneDeactive()
	{
		opening.SetActiveRecursively(false);
	}
	
	void UpdateGameCenterButton()
	{
		if (gameCenterButton.active)
		{
			// The button is full white when logged in and 40% alpha otherwise.
			gameCenterButton.renderer.material.SetColor("_Color",gameCenterLoggedIn?Color.white:new Color(1,1,1,0.4f));
		}
	}

	void onShopBtnClick()
	{
		LoadingScript.levelName = "Shop";
		Application.LoadLevel("Loading");
	}
}
