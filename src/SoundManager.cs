/*
 * Keeps a single AudioSource alive across scene loads and plays level music and sound effects
 * through it from static methods. Awake keeps the first instance with DontDestroyOnLoad and
 * destroys any later copy, and Start applies the background and effect settings read from
 * GameData. Music methods put a clip on the source and play it only when bgSoundB is true. Effect
 * methods load clips from the Resources Sound folder on demand and play them with PlayOneShot only
 * when sfSound is true. Most play methods do nothing while the source is still null.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	/// <summary>
	/// Music and effects share this source: music methods replace its clip, and effect methods add
	/// one-shots on top of it.
	/// </summary>
	private static AudioSource music;

	private static AudioClip score;
	private static AudioClip startScene;
	
	private static AudioClip bgSound;
	
	//jump声音
	public static AudioClip jumpSound;
	//跳两次的声音
	public static AudioClip longjumpSound;
	//卷饼声音
	public static AudioClip roundSound;
	//吃金币的声音
	public static AudioClip goldSound;
	//吃道具的声音
	public static AudioClip toolSound;
	//弹跳床声音
	public static AudioClip springSound;
	//撞倒障碍物声音
	public static AudioClip stopSound;
	//落地声
	public static AudioClip landingSound;
	public static AudioClip mahua;

    public static AudioClip killMonster;
	public static AudioClip dapaoShoot;

    public static AudioClip ghostDisplay;
    public static AudioClip robotDead;
    public static AudioClip robotShoot;
    public static AudioClip daoguang;
    public static AudioClip robotSound;

	/// <summary>
	/// Cache for PlaySound, keyed by the name passed in; it also stores null when a clip is
	/// missing, so a missing name is not looked up again.
	/// </summary>
	public static Hashtable soundMap;

	/// <summary>
	/// Because this is static, it stays false after the first SoundManager wakes, even across scene
	/// loads, so every later instance destroys itself.
	/// </summary>
	private static bool firstEnter = true;

	/// <summary>
	/// Both flags start true and are overwritten in Start from the settings in GameData.
	/// </summary>
	public static bool sfSound = true;
	public static bool bgSoundB = true;

	void Awake()
	{
		if(firstEnter)
		{		
			DontDestroyOnLoad(gameObject);
			// All static play methods use the kept instance's AudioSource. It is taken here, before
			// any Start, so the scene's own scripts can start its music in their Start.
			music = GetComponent<AudioSource>();
			firstEnter = false;
		}
		else
		{
			Destroy(gameObject);
		}

		// This line also runs in a duplicate that is being destroyed, because Destroy only takes
		// effect later in the frame, so each such Awake empties the PlaySound cache.
		soundMap = new Hashtable();
	}


	// Use this for initialization
	void Start ()
	{
		// The saved settings go through the setters so that the music starts or stops to match
		// them.
		bool bBg = GameData.GetInstance().IsBgSoundEnable();
		bool bSf = GameData.GetInstance().IsSfxSoundEnable();
		
		SetBackSound(bBg);
		SetSfSound(bSf);
	}

	/// <summary>
	/// Effects also play through this source, so the music is stopped rather than the source
	/// disabled, and effects go on when sfSound is true.
	/// </summary>
	public static void  SetBackSound(bool on){
		bgSoundB = on;
		if(on) music.Play(); else music.Stop();
	} 
	
	public static void  SetSfSound(bool on){
		sfSound = on;
	} 
	
	public static void PlayStartSceneMusic() 
	{
		if(music == null) return;
		if(startScene == null) 
		{
			startScene = (AudioClip)Resources.Load("Sound/startScene");
		}
		
		// The clip is set even when music is off, so a later SetBackSound(true) plays this clip.
		music.clip = startScene;
		if( bgSoundB && startScene != null) 
		{
			music.Play();
		}
	}
	
	public static void PlayBgSound() 
	{
		if(music == null) return;
		int	idx = GameData.GetInstance().GetCurLevelIdx();
		
		// Example: idx 4 (even, below 15) picks greenBg1, and idx 17 (odd, 15 or more) picks
		// desertBg2. The clip is loaded anew on each call rather than cached.
		if( idx < 15 )							// 如果是前十五关，使用绿色背景
		{
			if ((idx % 2) == 0)
			{
				bgSound = (AudioClip)Resources.Load("Sound/greenBg1");
			}
			else
			{
				bgSound = (AudioClip)Resources.Load("Sound/greenBg2");
			}
		}
		else										// 否则使用金黄背景
		{
			if ((idx % 2) == 0)
			{
				bgSound = (AudioClip)Resources.Load("Sound/desertBg1");
			}
			else
			{
				bgSound = (AudioClip)Resources.Load("Sound/desertBg2");
			}
		}

		music.clip = bgSound;

		if( bgSoundB && bgSound != null) 
		{
			music.Play();
		}
	}
	
	public static void PlayScoreSound() 
	{
		if(music == null) return;
		if(score == null) 
		{
			score = (AudioClip)Resources.Load("Sound/score");
		}
		
		// The score clip replaces the level music on the same source, so the level music plays
		// again only after PlayBgSound is called.
		music.clip = score;
		if( bgSoundB && score != null) 
		{
			music.Play();
		}
	}
	
	/// <summary>
	/// Each effect method loads its clip on first use and keeps it in the static field; if the load
	/// returns null, the check below skips playing and the next call tries again.
	/// </summary>
	public static void playJump() 
	{
		if(jumpSound == null) 
		{
			jumpSound = (AudioClip)Resources.Load("Sound/jump");
		}
		
		if( sfSound && music != null && jumpSound != null) 
		{
			music.PlayOneShot(jumpSound, 1f);
		}
	}
	
	public static void playlongJump() 
	{
		if(longjumpSound == null) 
		{
			longjumpSound = (AudioClip)Resources.Load("Sound/secondjump");
		}
		
		if( sfSound && music != null && longjumpSound != null) 
		{
			music.PlayOneShot(longjumpSound, 1f);
		}
	}
	
	/// <summary>
	/// Unlike the other effects, this is an instance method, so callers need a SoundManager
	/// reference.
	/// </summary>
	public void playRound() 
	{
		if(roundSound == null) 
		{
			roundSound = (AudioClip)Resources.Load("Sound/round");
		}
		
		if( sfSound && music != null && roundSound != null ) 
		{
			music.PlayOneShot(roundSound, 1f);
		}
	}
	
	public static void playGold() 
	{
		if(goldSound == null) 
		{
			goldSound = (AudioClip)Resources.Load("Sound/eat");
		}
		
		if( sfSound && music != null && goldSound != null) 
		{
			music.PlayOneShot(goldSound, 1f);
		}
	}
	
	public static void playTools() 
	{
		if(toolSound == null) 
		{
			toolSound = (AudioClip)Resources.Load("Sound/eatStar");
		}
		
		if( sfSound && music != null && toolSound != null) 
		{
			music.PlayOneShot(toolSound, 1f);
		}
	}
	
	public static void playSpring() 
	{
		if(springSound == null) 
		{
			springSound = (AudioClip)Resources.Load("Sound/spring");
		}
		
		if( sfSound && music != null && springSound != null) 
		{
			music.PlayOneShot(springSound, 1f);
		}
	}
	
	public static void playStop() 
	{
		if(stopSound == null) 
		{
			stopSound = (AudioClip)Resources.Load("Sound/stop");
		}
		
		if( sfSound && music != null && stopSound != null) 
		{
			music.PlayOneShot(stopSound, 1f);
		}
	}
	
	/// <summary>
	/// Example: PlaySound("coin") loads Sound/coin once and reuses it afterwards; while soundMap is
	/// still null, before any Awake has created it, nothing is loaded or played.
	/// </summary>
	public static void PlaySound(string name)
	{
		if(soundMap != null && !soundMap.Contains(name))
		{
			soundMap.Add(name, (AudioClip)Resources.Load("Sound/" + name));
		}
		
		if( soundMap != null && sfSound && music != null && (AudioClip)soundMap [name] != null) 
		{
			music.PlayOneShot((AudioClip)soundMap [name], 1f);
		}
	}
	
	public static void Landing() 
	{
		if(landingSound == null) 
		{
			landingSound = (AudioClip)Resources.Load("Sound/landing");
		}
		
		if( sfSound && music != null && landingSound != null) 
		{
			music.PlayOneShot(landingSound, 1f);
		}
	}
	
	public static void Die() 
	{
		
	}
	
	/// <summary>
	/// Nothing in this class loads mahua, so this plays only a clip that has been assigned to the
	/// public field.
	/// </summary>
	public static void Mahua() 
	{
		if(sfSound && music != null)
		{
			music.PlayOneShot(mahua, 1f);
		}
	}
	
	public static void setFastRun(bool b) 
	{
	}

	public static void PlayKillMonster() 
	{
		if(killMonster == null) 
		{
			killMonster = (AudioClip)Resources.Load ("Sound/killMonster");
		}
         
		if(sfSound && music != null && killMonster != null)
		{
			music.PlayOneShot(killMonster, 1f);
		}
	}

	public static void DapaoShoot() 
	{
		if(dapaoShoot == null) 
		{
			dapaoShoot = (AudioClip)Resources.Load ("Sound/dapaoShoot");
		}

		if(sfSound && music != null && dapaoShoot != null)
		{
			music.PlayOneShot(dapaoShoot, 1f);
		}
    }


    public static void PlayRobotDead()
    {
        if(robotDead == null)
        {
            robotDead = (AudioClip)Resources.Load("Sound/robotDead");
        }

        if(sfSound && music != null && robotDead != null)
        {
            music.PlayOneShot(robotDead, 1f);
        }
    }

    public static void PlayGhostDisplay()
    {
        if(ghostDisplay == null)
        {
            ghostDisplay = (AudioClip)Resources.Load("Sound/ghostDisplay");
        }

        if(sfSound && music != null && ghostDisplay != null)
        {
            music.PlayOneShot(ghostDisplay, 1f);
        }
    }

    public static void PlayRobotShoot()
    {
        if(robotShoot == null)
        {
            robotShoot = (AudioClip)Resources.Load("Sound/robotshoot");
        }

        if(sfSound && music != null)
        {
            music.PlayOneShot(robotShoot, 1f);
        }
    }

    public static void PlayDaoguang()
    {
        if(daoguang == null)
        {
            daoguang = (AudioClip)Resources.Load("Sound/Daoguang1");
        }

        if(sfSound && music != null && daoguang != null)
        {
            music.PlayOneShot(daoguang, 1f);
        }
    }


    public static void PlayRobotSound()
    {
        if (robotSound == null)
        {
            robotSound = (AudioClip)Resources.Load("Sound/robotSound");
        }

        if(sfSound && music != null && robotSound != null)
        {
            music.PlayOneShot(robotSound, 1f);
        }
    }
}
