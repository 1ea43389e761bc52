/*
 * Runs an endless runner's life cycle from one scene object that other scripts reach through the
 * static instance field. Awake caches UI objects, and Start wires the buttons and starts the
 * Loader coroutine, which builds the track sections and player models and registers the bonus
 * prefabs before showing the player shop. StartGame resets run state, parks every section and
 * starts TrackWorker, which moves each passed section ahead of the player, and CurvedChanger,
 * which works with Update to swing the world's vertical bend. Update adds score and raises speed
 * while a run is live. GameOver stops both coroutines, then either offers a rewarded video whose
 * completion restarts the run with its score kept, or saves the best score. State is shared with
 * other scripts through the StaticParams statics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine.UI;
using VacuumShaders.CurvedWorld;
using System;
using UnityEngine.Events;

public class Controller : MonoBehaviour , AppodealAds.Unity.Common.IRewardedVideoAdListener {
	/// <summary>
	/// Set in Awake, so it is only usable by code that runs after this object's Awake; a second
	/// Controller would replace it.
	/// </summary>
	public static Controller instance;

	/// <summary>
	/// Menu state read by ButtonChangeShopState and the Escape handling in Update; StartGame sets
	/// it to game and GoToMainMenu to shopPlayer.
	/// </summary>
	public GameMenu currentGameMenu;



	GameObject goButtonChangeShop;
	[HideInInspector]
	public GameObject startPlatform;
	/// <summary>
	/// World z where TrackWorker places the next recycled section; StartGame resets it to the start
	/// platform's far edge (its z plus terrainSizeZ).
	/// </summary>
	float lastZpos;	
	CurvedWorld_Controller curvedController;
	float lerpToX;
	StaticParams staticParams;



	public delegate void delGameOver();
	/// <summary>
	/// Raised at the end of GameOver.
	/// </summary>
	public static event delGameOver OnGameOver;
	public static event delGameOver OnGameStarted;

	[HideInInspector]
	public SmoothFollow cameraScript;
	/// <summary>
	/// The loops in Loader run from 0 to this value inclusive, so the default of 3 loads four
	/// sections, and the same holds for playersToLoad.
	/// </summary>
	public int sectionsToLoad = 3;
	public int playersToLoad = 3;
	public int bonusesToLoad = 4;
	public int candiesToLoad = 12;

	GameObject goPanelGameover;	
	GameObject goPanelInGame;
	GameObject goPanelShopPlayers; 
	GameObject goPanelShopBonuses;
	GameObject goPanelLoading;
	GameObject goPanelPanelGameOverClock;
	GameObject goPanelColorChanger;

	Button btnRestart;
	Button btnRating;
	Button btnMenu;
	Button btnPlay;
	Button btnButtonWatchVideo;
	Button btnButtonShopBonusesBack;
	Button btnButtonPaint;
	Button btnButtonShowTasks_InGame;
	Transform shopPlayersLookAt;
	Transform shopBonusesElements;

	Text textScore_InGame;
	Text textCoins_InGame;
	Text textScoreGameOver;
	Text textLoading;
	Text ButtonPlay_Text;
	Text textTextGameOverClock;
	RectTransform RectTransformImage_ProgressBarProcess;
	/// <summary>
	/// Drives both the loading text and the progress bar's x scale, which is loadPercent * 0.01
	/// (for example 40 gives 0.4).
	/// </summary>
	int loadPercent;

	/// <summary>
	/// Target for the vertical bend; Update moves the bend toward it and CurvedChanger flips it
	/// between 6 and -6.
	/// </summary>
	float lerpToY = 6;

	/// <summary>
	/// Set by the watch-video button and read by WaitForWatchVideoPressed after its 4 second wait,
	/// which then clears it.
	/// </summary>
	bool onButtonVideoPressed = false;

	public GoogleAnalyticsV4 componentAnalytics;

	AdmobVNTIS_Interstitial interstitial;

	string appKey = "YOUR_APPODEAL_APP_KEY";

	/// <summary>
	/// Pool of section objects that TrackWorker keeps recycling ahead of the player; its order also
	/// decides which sections drop bonuses (index % 3 == 0).
	/// </summary>
	public List<GameObject> list_ActiveSections = new List<GameObject>();
	/// <summary>
	/// Bonus objects on the track; NullParams destroys all of them and empties the list when a new
	/// run starts.
	/// </summary>
	public List<GameObject> list_BonusesOnScene = new List<GameObject>();

	void Awake()
	{
		instance = this;

		// On devices reporting under 512 MB of memory, shadows on the object named "Directional
		// Light" are turned off.
		if (SystemInfo.systemMemorySize < 512) 
		{
			Light sun_light = GameObject.Find("Directional Light").GetComponent<Light>();
			sun_light.shadows = LightShadows.None;
		}

		#region INIT VARIABLES
		((GameObject)Helpers.Find("LoadPanel", typeof(GameObject))).SetActive(true);

		RectTransformImage_ProgressBarProcess = (RectTransform)Helpers.Find("ProgressBarProcess", typeof(RectTransform));

		goPanelLoading = Helpers.Find("LoadPanel");
		goButtonChangeShop = Helpers.Find("ButtonChangeShop");
		goPanelGameover = Helpers.Find("PanelGameOver");
		goPanelInGame = Helpers.Find("PanelInGame");
		goPanelShopPlayers = Helpers.Find("PanelShopPlayers");
		goPanelShopBonuses = Helpers.Find("PanelShopBonuses");
		goPanelPanelGameOverClock = Helpers.Find("PanelGameOverClock");
		goPanelColorChanger = Helpers.Find("PanelColorChanger");

		textScore_InGame = (Text)Helpers.Find("TextScore_InGame", typeof(Text));
		textCoins_InGame = (Text)Helpers.Find("TextCoins_InGame", typeof(Text));
		// Font sizes use integer division of the screen width, so a 1080 pixel wide screen gives
		// 1080 / 25 = 43 here.
		textScore_InGame.fontSize = Screen.width / 25;
		textCoins_InGame.fontSize = Screen.width / 25;

		textTextGameOverClock = (Text)Helpers.Find("TextGameOverClock", typeof(Text));
		textTextGameOverClock.fontSize = Screen.width / 15;

		textScoreGameOver = (Text)Helpers.Find("TextScoreGameOver", typeof(Text));
		textScoreGameOver.fontSize = Screen.width / 20;
		textLoading = (Text)Helpers.Find("TextLoading", typeof(Text));

		textLoading.fontSize = Screen.width / 25;

		ButtonPlay_Text = (Text)Helpers.Find("ButtonPlay_Text", typeof(Text));
		ButtonPlay_Text.fontSize = Screen.width / 20;

		shopPlayersLookAt = (Transform)Helpers.Find("ShopPlayersLookAt", typeof(Transform));
		shopBonusesElements = (Transform)Helpers.Find("ShopBonusesElements", typeof(Transform));

		btnPlay = (Button)Helpers.Find("ButtonPlay_players", typeof(Button));

		btnButtonWatchVideo = (Button)Helpers.Find("ButtonWatchVideo", typeof(Button));
		btnButtonShopBonusesBack = (Button)Helpers.Find("ButtonShopBonusesBack", typeof(Button));
		btnButtonPaint = (Button)Helpers.Find("ButtonPaint", typeof(Button));
		btnButtonShowTasks_InGame = (Button)Helpers.Find("ButtonShowTasks_InGame", typeof(Button));
		#endregion
	}

	void Start()
	{
		// Order matters here: Buttons uses the references cached in Awake, and Loader needs
		// staticParams, which is fetched first.
		goPanelInGame.SetActive(false);
		staticParams = GetComponent<StaticParams>();

		cameraScript = GetComponent<SmoothFollow>();
		cameraScript.lookInFace = true;
		// Until a run starts, the camera faces the shop's player display point.
		cameraScript.target = shopPlayersLookAt;

		Buttons();

		InitPlugins();

		StartCoroutine(Loader());
	}

	void Buttons()
	{
		//menu panel
		btnMenu = Helpers.Find("ButtonMenu").GetComponent<Button>();
		btnRating = Helpers.Find("ButtonRating").GetComponent<Button>();
		btnRestart = Helpers.Find("ButtonRestart").GetComponent<Button>();

		btnMenu.onClick.AddListener(() =>
		{
			GoToMainMenu();
		});

		btnRating.onClick.AddListener(() =>
		{
			GooglePlayGames.PlayGamesPlatform.Activate();

			// Leaderboard flow: the Play Games platform is activated, the user signs in, and the
			// stored BestScore is reported; the leaderboard UI opens only if the report succeeds.
			Social.localUser.Authenticate((bool success) =>
			{
				if (Social.localUser.authenticated)
				{
					Social.ReportScore(PlayerPrefs.GetInt("BestScore"), "YOUR_LEADERBOARD_ID", (bool success) =>
					{
						if (success)
						{
							((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
						}
					});
				}
			});

		});

		btnRestart.onClick.AddListener(() =>
		{
			GoToMainMenu();
		});

		goButtonChangeShop.GetComponent<Button>().onClick.AddListener(() =>
		{
			ButtonChangeShopState();
		});

		btnButtonShopBonusesBack.onClick.AddListener(() =>
		{
			ButtonChangeShopState();
		});

		btnPlay.onClick.AddListener(() =>
		{
			StartGame();
		});

		Helpers.Find("ButtonSounds").GetComponent<Button>().onClick.AddListener(() =>
		{
			SoundMusicController.SwitchON_OFFSound();
		});

		btnButtonWatchVideo.onClick.AddListener(() =>
		{
			// The flag tells WaitForWatchVideoPressed not to send the player to the menu; the run
			// itself resumes only when onRewardedVideoFinished fires, and a new rewarded video is
			// cached right after this one is shown.
			onButtonVideoPressed = true;
			goPanelPanelGameOverClock.SetActive(false);
			goPanelGameover.SetActive(true);
			AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
			AppodealAds.Unity.Api.Appodeal.cache(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
		});

		btnButtonPaint.onClick.AddListener(() =>
		{
			if (goPanelColorChanger.activeInHierarchy)
			{
				goPanelColorChanger.SetActive(false);
			}
			else
			{
				goPanelColorChanger.SetActive(true);
			}
		});

		// The player shop panel is switched on and straight off again, so Unity runs its
		// activation callbacks once; Loader turns it back on when loading ends.
		goPanelShopPlayers.SetActive(true);
		goPanelGameover.SetActive(false);
		goPanelShopPlayers.SetActive(false);
		goPanelShopBonuses.SetActive(false);
		goButtonChangeShop.SetActive(false);
		goPanelPanelGameOverClock.SetActive(false);
		goPanelColorChanger.SetActive(false);
	}

	IEnumerator Loader()
	{
		yield return new WaitForEndOfFrame();

		staticParams.list_Candies.Add(Resources.Load("RoadElements/Coin") as GameObject);

		startPlatform = Instantiate(Resources.Load("Sections/sectionStart") as GameObject);
		startPlatform.name = "sectionStart";
		// The first recycled section is placed relative to this far edge of the start platform.
		lastZpos = startPlatform.transform.position.z + startPlatform.GetComponent<Track>().terrainSizeZ;

		// Progress so far: 2 percent, then each of the sectionsToLoad + 1 sections adds 78 /
		// (sectionsToLoad + 1); with 3 that is 19 each, giving 21, 40, 59 and 78.
		loadPercent = 2;
		textLoading.text = "Loading... " + loadPercent.ToString() + "%";
		RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);

		yield return new WaitForEndOfFrame();

		int count = 0;
		int percentToAdd = 80 / sectionsToLoad;
		while (count <= sectionsToLoad)
		{
			// Section prefabs must exist as section_0 up to section_N under Resources/Sections,
			// where N is sectionsToLoad.
			GameObject go = Instantiate(Resources.Load("Sections/section_" + count) as GameObject);
			go.name = "section_" + count;

			list_ActiveSections.Add(go);

			count++;

			loadPercent += 78 / (sectionsToLoad + 1);
			yield return new WaitForEndOfFrame();
			textLoading.text = "Loading... " + loadPercent.ToString() + "%";
			RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);
		}


		yield return new WaitForEndOfFrame();

		count = 0;

		loadPercent = 80;

		// With the default playersToLoad of 3, integer division gives 10 / 4 = 2, so the four
		// players move the bar from 80 to 88.
		percentToAdd = 10 / (playersToLoad + 1);
		while (count <= playersToLoad)
		{
			GameObject go = Instantiate(Resources.Load("player" + count) as GameObject);
			go.name = "player" + count;
			GetComponent<ShopControllerPlayers>().list_Players.Add(go);
			// Indexing by count assumes list_Players was empty when loading began, so that entry
			// count is the object just added.
			GetComponent<ShopControllerPlayers>().list_Players[count].SetActive(true);

			loadPercent += percentToAdd;
			textLoading.text = "Loading... " + loadPercent.ToString() + "%";
			RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);

			count++;
			yield return new WaitForEndOfFrame();
		}



		yield return new WaitForEndOfFrame();



		// The shop is set up only after every player model is in its list.
		GetComponent<ShopControllerPlayers>().InitShop();

		yield return new WaitForEndOfFrame();
		var camera = GameObject.Find("Main Camera");
		// The curved-world controller is added to the main camera here, so curvedController stays
		// null until this step; StartGame and Update depend on it.
		camera.AddComponent<CurvedWorld_Controller>();

		yield return new WaitForEndOfFrame();
		camera.AddComponent<CurvedWorld_EagleEye>();
		camera.GetComponent<CurvedWorld_Controller>()._V_CW_Bend_X = -5;
		curvedController = camera.GetComponent<CurvedWorld_Controller>();


		count = 0;

		#region BonusesLLider
		loadPercent = 95;

		percentToAdd = 70;
		textLoading.text = "Loading... " + loadPercent.ToString() + "%";
		RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);
		#endregion

		#region GET STARTED
		// Each bonus prefab is only loaded, not placed in the scene: its OnBonusForShop component
		// gives the bonus shop its prices, and the prefab is added to StaticParams.list_Bonuses.
		GameObject parent = GameObject.Find("ShopBonusesElements");
		GameObject res = Resources.Load("RoadElements/Bomb") as GameObject;
		GetComponent<ShopControllerBonusesLlider>().AwakeStorePrices(res.GetComponent<OnBonusForShop>());
		staticParams.list_Bonuses.Add(res);

		loadPercent = 96;
		textLoading.text = "Loading... " + loadPercent.ToString() + "%";
		RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);
		yield return new WaitForEndOfFrame();

		res = Resources.Load("RoadElements/Magnet") as GameObject;
		GetComponent<ShopControllerBonusesLlider>().AwakeStorePrices(res.GetComponent<OnBonusForShop>());
		staticParams.list_Bonuses.Add(res);

		loadPercent = 97;
		textLoading.text = "Loading... " + loadPercent.ToString() + "%";
		RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);
		yield return new WaitForEndOfFrame();

		res = Resources.Load("RoadElements/Shield") as GameObject;
		GetComponent<ShopControllerBonusesLlider>().AwakeStorePrices(res.GetComponent<OnBonusForShop>());
		staticParams.list_Bonuses.Add(res);

		loadPercent = 98;
		textLoading.text = "Loading... " + loadPercent.ToString() + "%";
		RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);
		yield return new WaitForEndOfFrame();

		res = Resources.Load("RoadElements/Turbo") as GameObject;
		GetComponent<ShopControllerBonusesLlider>().AwakeStorePrices(res.GetComponent<OnBonusForShop>());
		staticParams.list_Bonuses.Add(res);

		loadPercent = 99;
		textLoading.text = "Loading... " + loadPercent.ToString() + "%";
		RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);
		yield return new WaitForEndOfFrame();



		res = Resources.Load("RoadElements/ScoreX2") as GameObject;
		GetComponent<ShopControllerBonusesLlider>().AwakeStorePrices(res.GetComponent<OnBonusForShop>());
		staticParams.list_Bonuses.Add(res);

		loadPercent = 99;
		textLoading.text = "Loading... " + loadPercent.ToString() + "%";
		RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);
		yield return new WaitForEndOfFrame();

		res = Resources.Load("RoadElements/CoinsX2") as GameObject;
		GetComponent<ShopControllerBonusesLlider>().AwakeStorePrices(res.GetComponent<OnBonusForShop>());
		staticParams.list_Bonuses.Add(res);

		loadPercent = 100;
		textLoading.text = "Loading... " + loadPercent.ToString() + "%";
		RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);
		yield return new WaitForEndOfFrame();
		#endregion

		loadPercent = 100;
		textLoading.text = "Loading... " + loadPercent.ToString() + "%";
		RectTransformImage_ProgressBarProcess.localScale = new Vector3(loadPercent * 0.01f, RectTransformImage_ProgressBarProcess.localScale.y, RectTransformImage_ProgressBarProcess.localScale.z);

		// Loading ends here: the completion flag is set, the player shop and shop switch button
		// are shown, and the loading panel is hidden.
		StaticParams.isLoadCompleted = true;
		goPanelShopPlayers.SetActive(true);
		goButtonChangeShop.SetActive(true);

		goPanelLoading.SetActive(false);

		Resources.UnloadUnusedAssets();

		Debug.Log("end");

		InitPlugins();
	}

	void InitPlugins()
	{
		// Both FindObjectOfType results are used without a check, so the scene needs an
		// AdmobVNTIS_Interstitial and a GoogleAnalyticsV4 object.
		interstitial = FindObjectOfType<AdmobVNTIS_Interstitial>();
		interstitial.prepareInterstitial();

		componentAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
		componentAnalytics.StartSession();
		componentAnalytics.LogEvent("App Lauched", "Main menu entered", "User in menu", 0);		
		componentAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Game Started")
			.SetEventAction("Start")
		);
		componentAnalytics.LogScreen("Game");

		AppodealAds.Unity.Api.UserSettings settings = new AppodealAds.Unity.Api.UserSettings();
		settings
			.setAlcohol(AppodealAds.Unity.Api.UserSettings.Alcohol.POSITIVE)
			.setSmoking(AppodealAds.Unity.Api.UserSettings.Smoking.POSITIVE)
			.setGender(AppodealAds.Unity.Api.UserSettings.Gender.FEMALE)
			.setRelation(AppodealAds.Unity.Api.UserSettings.Relation.SINGLE)
			.setInterests("gym, cars, cinema, pony")
			.setOccupation(AppodealAds.Unity.Api.UserSettings.Occupation.OTHER);

		AppodealAds.Unity.Api.Appodeal.setLogging(true);
		AppodealAds.Unity.Api.Appodeal.confirm(2);
		// This object receives the rewarded video callbacks in the AppodealPlugin region; only
		// onRewardedVideoFinished acts on them.
		AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(this);
		AppodealAds.Unity.Api.Appodeal.initialize(appKey, AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
		AppodealAds.Unity.Api.Appodeal.cache(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
		AppodealAds.Unity.Api.Appodeal.initialize(appKey, AppodealAds.Unity.Api.Appodeal.BANNER);
		AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.BANNER);
		// Incoming notifications go to HandleNotification, which can add money to the saved
		// balance.
		OneSignal.Init("YOUR_ONESIGNAL_APP_ID", HandleNotification);
	}

	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
		// Nothing happens unless a "money" key exists. When it does, its value is parsed as an int
		// and added to the money balance; the other entries are left alone.
		bool containsAdditionalData = (additionalData != null && additionalData.ContainsKey("money"));
		if (containsAdditionalData)
		{
			string value = additionalData["money"].ToString();
			int money = PlayerPrefs.GetInt("money");
			// int.Parse throws on a value that is not a whole number, and then the balance stays
			// unchanged; a negative value lowers it.
			money = money + int.Parse(value);
			PlayerPrefs.SetInt("money", money);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Switches between the two shops and moves the camera target; in any other menu state it does
	/// nothing.
	/// </summary>
	public void ButtonChangeShopState()
	{
		if (currentGameMenu == GameMenu.shopPlayer)
		{

			Debug.Log("Message");

			GetComponent<ShopControllerBonusesLlider>().StartShopBonuses();
			GetComponent<ShopControllerPlayers>().HideOtherPlayers();
			currentGameMenu = GameMenu.shopBonus;
			cameraScript.target = shopBonusesElements;
			cameraScript.lookInFace = false;
		}
		else if (currentGameMenu == GameMenu.shopBonus)
		{
			GetComponent<ShopControllerBonusesLlider>().HideShop();
			GetComponent<ShopControllerPlayers>().StartShopPlayers();
			currentGameMenu = GameMenu.shopPlayer;
			cameraScript.target = shopPlayersLookAt;
			cameraScript.lookInFace = true;
		}
	}



	/// <summary>
	/// Begins a run from the shop: NullParams clears the last run's score, multipliers and bonuses,
	/// and lastZpos goes back to the start platform's far edge before the sections are parked.
	/// </summary>
	public void StartGame()
	{
		goButtonChangeShop.SetActive(false);
		GetComponent<ShopControllerPlayers>().HideOtherPlayers();		
		currentGameMenu = GameMenu.game;
		StaticParams.isGameOver = false;
		cameraScript.enabled = true;
		StaticParams.player.GetComponent<Animator>().Play("Run");
		curvedController.pivotPoint = StaticParams.player.transform;
		cameraScript.lookInFace = false;
		goPanelInGame.SetActive(true);
		StaticParams.isGameOver = false;
		NullParams();
		lastZpos = startPlatform.transform.position.z + startPlatform.GetComponent<Track>().terrainSizeZ;

		foreach (GameObject go in list_ActiveSections)
		{
			// Parking every section at z -222 makes TrackWorker treat it as behind the player, so
			// with the player near z 0 and terrainSizeZ under 111, all sections are laid out ahead
			// again in shuffled order.
			go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -222);
		}

		// The running coroutines are stored so that GameOver can stop these exact instances.
		StartCoroutine(trackWorker = TrackWorker());		
		StartCoroutine(curvedChanger = CurvedChanger());

		// The camera follows the player's child named LookAt; if several match, the last one wins,
		// and if none does, the target stays the same.
		foreach (Transform ch in StaticParams.player.GetComponentsInChildren<Transform>())
		{			
			if (ch.name == "LookAt")
			{
				cameraScript.target = ch;
			}
		}
	}

	void GoToMainMenu()
	{
		goPanelGameover.SetActive(false);
		// The player goes back to the world origin, where the shop shows it.
		StaticParams.player.transform.position = Vector3.zero;
		StaticParams.player.GetComponent<Animator>().Play("standUpFromBack");
		cameraScript.target = shopPlayersLookAt;
		cameraScript.lookInFace = true;
		GetComponent<ShopControllerPlayers>().StartShopPlayers();
		currentGameMenu = GameMenu.shopPlayer;
		goButtonChangeShop.SetActive(true);
		goPanelInGame.SetActive(false);
	}

	/// <summary>
	/// Continues after a rewarded video: NullParams is not called, so score and multipliers carry
	/// on from where the run ended.
	/// </summary>
	public void Restart()
	{
		goPanelGameover.SetActive(false);

		StartCoroutine(StaticParams.player.GetComponent<PlayerMoveVer3>().Alive());
		StartCoroutine(trackWorker = TrackWorker());
		StartCoroutine(curvedChanger = CurvedChanger());
	}

	public void GameOver()
	{
		// The run's track and bend coroutines stop here; StartGame and Restart start them anew.
		StopCoroutine(trackWorker);
		StopCoroutine(curvedChanger);
		// A continue is offered only when a rewarded video is already loaded; otherwise the best
		// score is saved at once and an interstitial is shown.
		if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
		{
			goPanelPanelGameOverClock.SetActive(true);
			textTextGameOverClock.text = "Save your score: " + ((int)StaticParams.score).ToString() + "\nAnd continue!";
			StartCoroutine(WaitForWatchVideoPressed(string.Empty));
		}
		else
		{
			
			goPanelGameover.SetActive(true);

			if (PlayerPrefs.GetInt("BestScore") < StaticParams.score)
			{
				PlayerPrefs.SetInt("BestScore", (int)StaticParams.score);					
			}
			textScoreGameOver.text = "Score: " + (int)StaticParams.score + "\nBest: " + PlayerPrefs.GetInt("BestScore");
			AppodealAds.Unity.Api.Appodeal.cache(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
			interstitial.showInterstitial();
			interstitial.prepareInterstitial();
		}
		OnGameOver();
		// Task checks run on both paths, after the game over event is raised.
		TaskController.instance.OnGameoverCheckCompletedTasks();
	}

	/// <summary>
	/// The player has 4 seconds to press the video button. If it has not been pressed by then, the
	/// best score is saved, and the game returns to the menu and shows an interstitial. The flag is
	/// cleared either way, ready for the next game over.
	/// </summary>
	IEnumerator WaitForWatchVideoPressed(string _string)
	{
		textScoreGameOver.text = "Waiting for video...";
		// The tasks button stays locked while the continue offer is open.
		btnButtonShowTasks_InGame.interactable = false;
		yield return new WaitForSeconds(4f);

		if (!onButtonVideoPressed)
		{
			// Best score is stored as an int, so a score of 123.7 beats a saved 123 and is saved
			// as 123.
			if (PlayerPrefs.GetInt("BestScore") < StaticParams.score)
			{
				PlayerPrefs.SetInt("BestScore", (int)StaticParams.score);
			}
			goPanelPanelGameOverClock.SetActive(false);
			GoToMainMenu();
			interstitial.showInterstitial();
			interstitial.prepareInterstitial();
		}
		btnButtonShowTasks_InGame.interactable = true;
		onButtonVideoPressed = false;
		yield return null;
	}

	public IEnumerator VideoClosed()
	{
		goPanelGameover.SetActive(false);
		yield return new WaitForSeconds(1f);
		Restart();
	}

	void NullParams()
	{
		StaticParams.score = 0;
		StaticParams.scoreMultiplyer = 1;
		StaticParams.coinsMultiplyer = 1;
		StaticParams.speedMultiplyer = 1f;
		// Resetting scoreInMemory to 0 matches the starting score of 0, so ScoreWorker does not
		// count the start as reaching a 100 point step.
		StaticParams.scoreInMemory = 0;

		StaticParams.player.GetComponent<PlayerMoveVer3>().god = false;

		if (StaticParams.player.GetComponent<OnPlayerScoreX2>())
		{
			Destroy(StaticParams.player.GetComponent<OnPlayerScoreX2>());
		}

		if (StaticParams.player.GetComponent<OnPlayerCoinsX2>())
		{
			Destroy(StaticParams.player.GetComponent<OnPlayerCoinsX2>());
		}

		MagnetController.isMagnetActive = false;
		MagnetController.magnetTimer = 0f;
		MagnetController.playerHaveMagnet = false;
		// Destroy takes effect after the current frame, so removing these children inside the loop
		// does not change the set being walked.
		foreach (Transform ch in StaticParams.player.transform)
		{
			if (ch.name == "MagicEffectShield(Clone)")
			{
				Destroy(ch.gameObject);
			}
			else if (ch.name == "MagnetOnPlayer")
			{
				Destroy(ch.gameObject);
			}
			else if (ch.name == "FxSpeedFront(Clone)")
			{
				Destroy(ch.gameObject);
			}
		}

		foreach (GameObject go in list_BonusesOnScene)
		{
			Destroy(go);
		}

		list_BonusesOnScene.Clear();
	}

	/// <summary>
	/// Every 7 seconds the target flips once the bend has reached it; with Update moving 0.4 units
	/// per second, a full swing from 6 to -6 takes 30 seconds. Absolute values are compared, so a
	/// bend of -6 also matches a target of 6.
	/// </summary>
	IEnumerator CurvedChanger()
	{
		while (true)
		{
			yield return new WaitForSeconds(7);
			if (Mathf.Abs(curvedController._V_CW_Bend_Y) == Mathf.Abs(lerpToY))
			{
				if (lerpToY == 6) lerpToY = -6;
				else lerpToY = 6;
			}
		}
	}

	int[] randomOrder;
	System.Random random = new System.Random();
	IEnumerator trackWorker;
	IEnumerator curvedChanger;

	/// <summary>
	/// Every 0.3 seconds, walks the sections in a new random order. A section within two terrain
	/// lengths ahead of the player runs its rotate animations, and others stop them. A section more
	/// than two lengths behind is moved to lastZpos + terrainSizeZ, and lastZpos grows by twice
	/// that length. For example, with a length of 50 and lastZpos 100, the section goes to z 150
	/// and lastZpos becomes 200.
	/// </summary>
	IEnumerator TrackWorker()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.3f);
			randomOrder = Enumerable.Range(0, list_ActiveSections.Count).OrderBy(n => random.Next()).ToArray();
			
			foreach (int i in randomOrder)
			{
					if (list_ActiveSections[i].transform.position.z < StaticParams.player.transform.position.z + list_ActiveSections[i].
						GetComponent<Track>().terrainSizeZ * 2)
					{
						list_ActiveSections[i].GetComponent<Track>().StartRotateAnimations();
					}
					else
					{
						list_ActiveSections[i].GetComponent<Track>().StopRotateAnimations();
					}
					if (list_ActiveSections[i].transform.position.z + list_ActiveSections[i].GetComponent<Track>().terrainSizeZ * 2 < StaticParams.player.transform.position.z)
					{
						list_ActiveSections[i].transform.position = new Vector3(list_ActiveSections[i].transform.position.x, list_ActiveSections[i].transform.position.y, lastZpos + list_ActiveSections[i].GetComponent<Track>().terrainSizeZ);
						lastZpos += list_ActiveSections[i].GetComponent<Track>().terrainSizeZ * 2;
						list_ActiveSections[i].GetComponent<Track>().ShowHiddenAgain();

						// Only sections at list positions divisible by 3 drop a bonus when
						// recycled, which with four sections means indices 0 and 3.
						if (i % 3 == 0)
						{
							list_ActiveSections[i].GetComponent<Track>().DropBonus();
						}
					}
			}
		}
	}

	void Update()
	{
		// Bend and score advance only during a live run; Escape is read only while isGameOver is
		// set, where it quits from the player shop and goes back from the bonus shop.
		if (!StaticParams.isGameOver)
		{
			curvedController._V_CW_Bend_Y = Mathf.MoveTowards(curvedController._V_CW_Bend_Y, lerpToY, Time.deltaTime * 0.4f);
			ScoreWorker();
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (currentGameMenu == GameMenu.shopPlayer)
				{
					Application.Quit();
				}
				else if (currentGameMenu == GameMenu.shopBonus)
				{
					ButtonChangeShopState();
				}
			}
		}
	}

	void ScoreWorker()
	{
		// At a multiplier of 1 this adds 10 points per second.
		StaticParams.score += Time.deltaTime * 10 * StaticParams.scoreMultiplyer;

		textScore_InGame.text = ((int)StaticParams.score).ToString();
		textCoins_InGame.text = PlayerPrefs.GetInt("money").ToString();


		// Speed rises by 0.1 each time the whole score lands on a new multiple of 100, which is
		// about every 10 seconds at a multiplier of 1. It stops once speed reaches about 3.
		// scoreInMemory keeps each multiple from counting again on the following frames.
		if ((int)StaticParams.score % 100 == 0 && (StaticParams.scoreInMemory != (int)StaticParams.score)
			&& StaticParams.speedMultiplyer < 3)
		{
			StaticParams.scoreInMemory = (int)StaticParams.score;
			StaticParams.speedMultiplyer += 0.1f;
		}
	}

	void OnApplicationQuit()
	{
		// Ends the analytics session begun in InitPlugins.
		componentAnalytics.StopSession();
	}

	#region AppodealPlugin
	public void onRewardedVideoLoaded()
	{
		print("Rewarded Video loaded");
	}

	public void onRewardedVideoFailedToLoad()
	{
		print("Rewarded Video failed");
	}

	public void onRewardedVideoShown()
	{
		print("Rewarded Video opened");
	}


	public void onRewardedVideoClosed()
	{
		print("Rewarded Video closed");
	}

	/// <summary>
	/// Finishing the video is the only callback that resumes play; the amount and name are not
	/// used.
	/// </summary>
	public void onRewardedVideoFinished(int amount, string name)
	{
		StartCoroutine(VideoClosed());
	}
	#endregion
}
