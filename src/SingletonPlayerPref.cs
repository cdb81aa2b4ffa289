/*
 * Holds the player's settings, scores, purchase flags and cross-promotion data in one lazily
 * created object, mirrored to Unity PlayerPrefs. The first access through Instance or GetInstance
 * builds it and runs Load, which reads each stored key or seeds it with the field's default.
 * Setters change only memory until Save writes every persisted field and flushes. Because the
 * object is static, values such as the chosen car stay available across scene loads.
 */
using UnityEngine;

public class SingletonPlayerPref  
{

	/// <summary>
	/// These are the values SoundOption is meant to hold; the setter accepts any int.
	/// </summary>
	public const int SoundOn = 1;
	public const int SoundOff = 0;
	//Atributes
	private SingletonPlayerPref(){}
	
	/// <summary>
	/// Instance and GetInstance share this field. Whichever is called first creates the object and
	/// runs Load once, and both then return that same object.
	/// </summary>
	private static SingletonPlayerPref instance = null; 

	public static SingletonPlayerPref Instance {
		get {
			if(instance == null){
				instance = new SingletonPlayerPref();
				instance.Load();
			}

			return instance;
		}
	}

	public static SingletonPlayerPref GetInstance(){
	
		if (instance == null) {
						instance = new SingletonPlayerPref();
						instance.Load();
				}
		
		return instance;
	}

	/// <summary>
	/// Field initializers run inside the private constructor before Load. They set the defaults
	/// that Load writes for missing keys: 1 (SoundOn) for sound, 0 for the other ints and the long,
	/// false for bools and empty for strings.
	/// </summary>
	private int SoundOptionUser = SoundOn;
	private int ScoreUser;
	private int HighScoreUser;
	private string NextScene = string.Empty;

	//Car unlocks
	private int ThirdPurchaseDone;
	private int FourthPurchaseDone;
	private int UnlockAllPurchaseDone;
	private int NoAdsPurchaseDone;
	private int GooglePlayConnected;
	private int AchievementsUnlocked;
	private int connectionAttemps;
	private bool TutorialShowed;
	private bool PlayerInBuyingProcess;

	private bool PerformFadeIn;
	private bool ShouldShowAndAd;
	private bool VideoShown;
	private int CarSelectedIndex;
	private int BadgeCount;

	//Login from Load
	private bool LoginFromLeaderboard;

	//Crosspromotion
	private long LastTimeCrossPromotion;
	private float LastCheckTimeCrossPromotion;

	private string IconTopUrl 		= string.Empty;
	private string IconMidUrl 		= string.Empty;
	private string IconBotUrl 		= string.Empty;
	private string IconTopName		= string.Empty;
	private string IconMidName 		= string.Empty;
	private string IconBotName		= string.Empty;

	/// <summary>
	/// Each block reads a key if it exists and otherwise stores the current field value under it,
	/// so after the first run every persisted key exists. Some key names differ from the property
	/// names: PlayerConnected uses GooglePlayConnectedToService, and PlayerAchievements uses
	/// Achievements. Load does not call PlayerPrefs.Save, so the defaults it stores are not flushed
	/// here.
	/// </summary>
	public void Load(){
		//Load Actual score
		if(PlayerPrefs.HasKey("ScoreUser")){
			ActualScore=PlayerPrefs.GetInt("ScoreUser");
		}
		else{
			PlayerPrefs.SetInt("ScoreUser",ActualScore);
		}

		//Load High score
		if(PlayerPrefs.HasKey("HighScoreUser")){
			HighScore = PlayerPrefs.GetInt("HighScoreUser");
		}
		else{
			PlayerPrefs.SetInt("HighScoreUser",HighScore);
		}

		if(PlayerPrefs.HasKey("SoundOptionUser")){
			SoundOption = PlayerPrefs.GetInt("SoundOptionUser");
		}
		else{
			PlayerPrefs.SetInt("SoundOptionUser",SoundOption);
		}

		if(PlayerPrefs.HasKey("ThirdPurchaseDone")){
			ThirdCarPurchased = PlayerPrefs.GetInt("ThirdPurchaseDone");		
		}
		else{
			PlayerPrefs.SetInt("ThirdPurchaseDone",ThirdCarPurchased );
		}

		if(PlayerPrefs.HasKey("FourthPurchaseDone")){
			FourthCarPurchased = PlayerPrefs.GetInt("FourthPurchaseDone");		
		}
		else{
			PlayerPrefs.SetInt("FourthPurchaseDone",FourthCarPurchased );
		}

		if(PlayerPrefs.HasKey("UnlockAllPurchaseDone")){
			UnlockAllPurchased = PlayerPrefs.GetInt("UnlockAllPurchaseDone");		
		}
		else{
			PlayerPrefs.SetInt("UnlockAllPurchaseDone",UnlockAllPurchased );
		}

		if(PlayerPrefs.HasKey("NoAdsPurchaseDone")){
			NoAdsPurchased = PlayerPrefs.GetInt("NoAdsPurchaseDone");		
		}
		else{
			PlayerPrefs.SetInt("NoAdsPurchaseDone",NoAdsPurchased );
		}

		if(PlayerPrefs.HasKey("PlayerConnectionAttemps")){
			PlayerConnectionAttemps = PlayerPrefs.GetInt("PlayerConnectionAttemps");		
		}
		else{
			PlayerPrefs.SetInt("PlayerConnectionAttemps",PlayerConnectionAttemps );
		}

		if(PlayerPrefs.HasKey("GooglePlayConnectedToService")){
			PlayerConnected = PlayerPrefs.GetInt("GooglePlayConnectedToService");		
		}
		else{
			PlayerPrefs.SetInt("GooglePlayConnectedToService",PlayerConnected);
		}

		if(PlayerPrefs.HasKey("Achievements")){
			PlayerAchievements = PlayerPrefs.GetInt("Achievements");		
		}
		else{
			PlayerPrefs.SetInt("Achievements",PlayerAchievements);
		}

		if(PlayerPrefs.HasKey("LastTimeCrossPromotion")){
			// PlayerPrefs has no long setter, so the value is kept as text. long.Parse throws if
			// the stored text is not an integer within long's range.
			LastTimeCrossPromotion = long.Parse(PlayerPrefs.GetString("LastTimeCrossPromotion"));		
		}
		else{
			// Concatenating with string.Empty gives the decimal text of the long, so the default 0
			// is stored as "0" and parses back to 0.
			PlayerPrefs.SetString("LastTimeCrossPromotion",string.Empty+LastTimeCrossPromotion);
		}

		if(PlayerPrefs.HasKey("LastCheckTimeCrossPromotion")){
			// A float has its own PlayerPrefs type, so no text conversion is needed here.
			LastCheckTimeCrossPromotion = PlayerPrefs.GetFloat("LastCheckTimeCrossPromotion");		
		}
		else{
			PlayerPrefs.SetFloat("LastCheckTimeCrossPromotion",LastCheckTimeCrossPromotion);
		}

		if(	PlayerPrefs.HasKey("IconTopUrl") ){
			IconTopUrl = PlayerPrefs.GetString("IconTopUrl");
		}else{
			PlayerPrefs.SetString("IconTopUrl",IconTopUrl);
		}

		if(	PlayerPrefs.HasKey("IconMidUrl") ){
			IconMidUrl= PlayerPrefs.GetString("IconMidUrl");
		}else{
			PlayerPrefs.SetString("IconMidUrl",IconMidUrl);
		}

		if(	PlayerPrefs.HasKey("IconBotUrl") ){
			IconBotUrl = PlayerPrefs.GetString("IconBotUrl");
		}else{
			PlayerPrefs.SetString("IconBotUrl",IconBotUrl);
		}

		if(	PlayerPrefs.HasKey("IconTopName") ){
			IconTopName = PlayerPrefs.GetString("IconTopName");
		}else{
			PlayerPrefs.SetString("IconTopName",IconTopName);
		}

		if(	PlayerPrefs.HasKey("IconMidName") ){
			IconMidName = PlayerPrefs.GetString("IconMidName");
		}else{
			PlayerPrefs.SetString("IconMidName",IconMidName);
		}

		if(	PlayerPrefs.HasKey("IconBotName") ){
			IconBotName = PlayerPrefs.GetString("IconBotName");
		}else{
			PlayerPrefs.SetString("IconBotName",IconBotName);
		}
	}

	/// <summary>
	/// Writes the same keys Load reads, in the same formats, including the long as decimal text.
	/// PlayerPrefs.Save then flushes them. Anything set through the properties since the last call
	/// is lost from storage if Save is not called.
	/// </summary>
	public void Save(){
		PlayerPrefs.SetInt("ScoreUser",ActualScore);
		PlayerPrefs.SetInt("HighScoreUser",HighScore);
		PlayerPrefs.SetInt("SoundOptionUser",SoundOption);

		PlayerPrefs.SetInt("ThirdPurchaseDone",ThirdCarPurchased);
		PlayerPrefs.SetInt("FourthPurchaseDone",FourthCarPurchased );
		PlayerPrefs.SetInt("UnlockAllPurchaseDone",UnlockAllPurchased);
		PlayerPrefs.SetInt("NoAdsPurchaseDone",NoAdsPurchased);
		PlayerPrefs.SetInt("GooglePlayConnectedToService",PlayerConnected );
		PlayerPrefs.SetInt("Achievements",PlayerAchievements );
		PlayerPrefs.SetInt("PlayerConnectionAttemps",PlayerConnectionAttemps );

		PlayerPrefs.SetString("LastTimeCrossPromotion",string.Empty+LastTimeCrossPromotion);
		PlayerPrefs.SetFloat("LastCheckTimeCrossPromotion",LastCheckTimeCrossPromotion);

		PlayerPrefs.SetString("IconTopUrl",IconTopUrl);
		PlayerPrefs.SetString("IconMidUrl",IconMidUrl);
		PlayerPrefs.SetString("IconBotUrl",IconBotUrl);
		PlayerPrefs.SetString("IconTopName",IconTopName);
		PlayerPrefs.SetString("IconMidName",IconMidName);
		PlayerPrefs.SetString("IconBotName",IconBotName);

		PlayerPrefs.Save();
	}

	//Methods
	public int ActualScore{
		get{ return ScoreUser;}
		set{ ScoreUser = value;}
	}

	public int HighScore{
		get{ return HighScoreUser;}
		set{ HighScoreUser = value;}
	}

	public int SoundOption{
		get{ return SoundOptionUser;}
		set{ SoundOptionUser = value;}
	}

	/// <summary>
	/// The purchase flags are plain ints. SelectCar treats only the value 1 as purchased, so any
	/// other value counts as locked.
	/// </summary>
	public int ThirdCarPurchased{
		get{ return ThirdPurchaseDone;}
		set{ ThirdPurchaseDone = value;}
	}

	public int FourthCarPurchased{
		get{ return FourthPurchaseDone;}
		set{ FourthPurchaseDone = value;}
	}

	public int UnlockAllPurchased{
		get{ return UnlockAllPurchaseDone;}
		set{ UnlockAllPurchaseDone = value;}
	}

	public int NoAdsPurchased{
		get{ return NoAdsPurchaseDone;}
		set{ NoAdsPurchaseDone = value;}
	}

	/// <summary>
	/// This one and those from NextSceneToLoad down to Badge have no PlayerPrefs key, so they last only
	/// while the app runs.
	/// </summary>
	public bool ShouldShowLeaderboard{
		get{ return LoginFromLeaderboard;}
		set{ LoginFromLeaderboard = value;}
	}

	/// <summary>
	/// Unlike the properties covered by the summary above, this one and the next two are read and
	/// written under their own keys by Load and Save.
	/// </summary>
	public int PlayerConnectionAttemps{
		get{ return connectionAttemps;}
		set{ connectionAttemps = value;}
	}

	public int PlayerConnected{
		get{ return GooglePlayConnected;}
		set{ GooglePlayConnected = value; }
	}

	public int PlayerAchievements{
		get{ return AchievementsUnlocked;}
		set{ AchievementsUnlocked = value; }
	}

	public string NextSceneToLoad{
		get{ return NextScene;}
		set{ NextScene = value;}
	}

	public bool TutorialShowedToPlayer{
		get{ return TutorialShowed;}
		set{ TutorialShowed = value;}
	}

	public bool PlayerBuying{
		get{ return PlayerInBuyingProcess;}
		set{ PlayerInBuyingProcess = value;}
	}

	public bool ShouldFadeIn{
		get{ return PerformFadeIn;}
		set{ PerformFadeIn = value;}
	}

	public bool ShowAdRequested{
		get{ return ShouldShowAndAd;}
		set{ ShouldShowAndAd = value;}
	}

	public bool VideoRewardShown{
		get{ return VideoShown;}
		set{ VideoShown = value;}
	}

	/// <summary>
	/// SelectCar sets this just before loading the HowToPlay scene, and the static instance carries
	/// it into that scene.
	/// </summary>
	public int PlayerCar{
		get{ return CarSelectedIndex;}
		set{ CarSelectedIndex = value;}
	}

	public int  Badge{
		get{ return BadgeCount;}
		set{ BadgeCount = value;}
	}

	//Cross promotion 
	public long TimeCrossPromotion{
		get{ return LastTimeCrossPromotion;}
		set{ LastTimeCrossPromotion = value;}
	}

	public float CheckTimeCrossPromotion{
		get{ return LastCheckTimeCrossPromotion;}
		set{ LastCheckTimeCrossPromotion = value;}
	}

	/// <summary>
	/// The three URLs and three names are stored as strings under keys matching their field names,
	/// defaulting to empty.
	/// </summary>
	public string UrlIconTopCrossPromotion{
		get{ return IconTopUrl;}
		set{ IconTopUrl = value;}
	}
	
	public string UrlIconMidCrossPromotion{
		get{ return IconMidUrl;}
		set{ IconMidUrl = value;}
	}
	
	public string UrlIconBotCrossPromotion{
		get{ return IconBotUrl;}
		set{ IconBotUrl = value;}
	}
	
	public string NameIconTopCrossPromotion{
		get{ return IconTopName;}
		set{ IconTopName = value;}
	}
	
	public string NameIconMidCrossPromotion{
		get{ return IconMidName;}
		set{ IconMidName = value;}
	}
	
	public string NameIconBotCrossPromotion{
		get{ return IconBotName;}
		set{ IconBotName = value;}
	}
}
