/*
 * Game-scene controller. Awake shows the loading popup and waits for the AdsLoader load callback.
 * That callback initializes the cloud parameters, experience level, shop and ValterController,
 * then hides the loader. Popups pause the game by setting the global Time.timeScale to 0 when
 * opened and back to 1 when closed. Scene changes reset it to 1 first, because timeScale carries
 * over into the loaded scene. The money labels mirror ShopController.scores and refresh on the
 * UPDATE_GUI event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Lazily finds and caches the scene's GameManager. Unity's overloaded null check makes a
    /// destroyed instance look null, so it is searched for again. The getter returns null when none
    /// exists.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }

            return instance;
        }
    }
    static GameManager instance;    
    public static string balanceSheetId
    {
        get
        {
            if (balanceSheet == null)
            {
                balanceSheet = PlayerPrefs.GetString("cloud");
                balanceSheet = "YOUR_BALANCE_SHEET_ID";
            }
            return balanceSheet;
        }
    }
    static string balanceSheet;

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }

    [Header("Game Parameters")]
    ExperienceLevel level;
    public int levelCurent;

    [Header("GUI")]
    public GameObject popupPause;
    public GameObject popupShop;
    public GameObject popupLose;
    public GameObject popupTutor;
    public GameObject popupTutorMask;
    public GameObject popupFishInfo;
    public GameObject popupAquqriumInfo;
    public GameObject popupLoading;

    public GameObject[] starsEnabled;
    public GameObject[] starsDisabled;
    public Text textScores;
    public Text Place;
    public Text[] money;
    public int score = 0;
    public Image barExp;
    public Text textLevel;

    [Header("Main Camera")]
    public Camera cameraMain;
    public AudioListener cameraAudioListener;

    [Header("Sounds")]
    public AudioSource soundEffects;
    public AudioSource music;

    public int barierCheck = 0;
    public float tforAds;

    private void Awake()
    {
        popupLoading.SetActive(true);
        level = ExperienceLevel.Instance;
        level.RecountLevel();
        // The loading popup stays visible until the ads callback runs Initialize.
        AdsLoader.AddOnLoadListener(OnAdsLoaded);
    }

    /// <summary>
    /// The bool result is ignored, so Initialize runs whether or not loading succeeded.
    /// </summary>
    private void OnAdsLoaded(bool check) {
        Initialize();
    }

    public void Initialize() {
        CloudLoadedParam.Instance.Initialize();
        ExperienceLevel.Instance.Initialize();
        ShopController.Instance.Initialize();
        ValterController.Instance.Initialize();

        // Reached only after all four Initialize calls return, so an exception in any of them
        // leaves the loading popup on screen.
        popupLoading.SetActive(false);
    }

    private void OnDestroy()
    {
        // Unsubscribes so the static loader doesn't call back into a destroyed manager.
        AdsLoader.RemoveOnLoadListener(OnAdsLoaded);
    }

    void Start()
    {
        // Opens the tutorial, which freezes time, on every Start.
        ButtonTutor(true);
        UpdateMoney();
        if (PlayerPrefs.GetInt("firstEnter", 0) == 0)
        {
            PlayerPrefs.SetInt("firstEnter", 1);
        }
    }

    void CleanSaveStates()
    {
        PlayerPrefs.DeleteKey(GamePrefsKey.alga);
        PlayerPrefs.DeleteKey(GamePrefsKey.countFishType);
        PlayerPrefs.DeleteKey(GamePrefsKey.levelOpened_podval);
        PlayerPrefs.DeleteKey(GamePrefsKey.levelOpened);
        PlayerPrefs.DeleteKey(GamePrefsKey.firstEnter);
        PlayerPrefs.DeleteKey(GamePrefsKey.levelCurrent);
        PlayerPrefs.DeleteKey(GamePrefsKey.tutorStart);
        PlayerPrefs.DeleteKey(GamePrefsKey.openShopAfterLoad);
        PlayerPrefs.DeleteKey(GamePrefsKey.levelOpened);
        PlayerPrefs.DeleteKey(GamePrefsKey.levelMax);
        PlayerPrefs.DeleteKey(GamePrefsKey.levelStars);
        PlayerPrefs.DeleteKey(GamePrefsKey.scores);
        PlayerPrefs.DeleteKey(GamePrefsKey.pause);
        PlayerPrefs.DeleteKey(GamePrefsKey.valterBuy);
        PlayerPrefs.DeleteKey(GamePrefsKey.FirstLoad);
    }

    // Кнопка рестарт
    public void ButtonRestart(bool menu)
    {
        Time.timeScale = 1;

        // Deletes saved progress, including the current level and scores, so a restart begins from
        // scratch rather than replaying the level.
        CleanSaveStates();

        if (menu) Application.LoadLevel("Menu");
        else Application.LoadLevel("Game");
        
        // GetInt returns 0 when "TrackNum" was never saved.
        MonoSingleton<AnalyticsPack.Analytics>.Instance.events.SendEventByName($"Replay Level {PlayerPrefs.GetInt("TrackNum")}");
    }

    // кнопка следующий левел
    public void ButtonNextLevel()
    {
        Debug.Log("<color=yellow><b>Уровень " + (PlayerPrefs.GetInt("levelCurrent") + 1) + " загружен</b></color>");

        Time.timeScale = 1;

        // The level only advances while it is below levelMax. For example, level 4 of 5 becomes 5,
        // while level 5 of 5 reloads level 5.
        if (PlayerPrefs.GetInt("levelCurrent") < PlayerPrefs.GetInt("levelMax"))
        {
            PlayerPrefs.SetInt("levelCurrent", PlayerPrefs.GetInt("levelCurrent") + 1);
        }
        Application.LoadLevel("Game");
    }

    /// <summary>
    /// музыка
    /// </summary>

    public void SoundPlay(string s)  // play sound
    {
        // GameObject.Find searches only active objects by name, so a missing or inactive object,
        // or one without an AudioSource, throws NullReferenceException.
        GameObject.Find(s).GetComponent<AudioSource>().Play();
    }

    public void StopSoundPlay(string s)    // stop sound
    {
        GameObject.Find(s).GetComponent<AudioSource>().Stop();
    }

    public void TutorExit()
    {
        popupTutor.SetActive(false);
        popupTutorMask.SetActive(false);
        // Records that the tutorial was dismissed and resumes time.
        PlayerPrefs.SetInt("tutorStart", 1);
        Time.timeScale = 1;
    }
    public void Lose()
    {
        popupLose.SetActive(true);
        Time.timeScale = 0;
    }

    //кнопка вернуться в главное меню
    public void ButtonMainMenu()
    {
        PlayerPrefs.SetInt("OpenShopAfterLoad", 1);
        Time.timeScale = 1;
        Application.LoadLevel("Menu");
        popupLoading.SetActive(true);
        popupPause.SetActive(false);
    }
    /// <summary>
    /// Freezes time and hands the tapped fish to the popup's PopupFishInfo component for display.
    /// </summary>
    public void ClickFish(FishBot bot)
    {
        popupFishInfo.SetActive(true);
        Time.timeScale = 0;
        PopupFishInfo popupInfo = popupFishInfo.GetComponent<PopupFishInfo>();
        popupInfo.ShowFish(bot);
    }

    public void ClickAquqriumInfo(bool open)
    {
        if (open)
        {
            popupAquqriumInfo.SetActive(true);
            Time.timeScale = 0;
            ValterController.Instance.ShowAquqriumInfo();
        }
        else
        {
            popupAquqriumInfo.SetActive(false);
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Hides the aquarium popup so only the fish popup shows. Time stays frozen through ClickFish,
    /// and CloseFishInfo later resumes time without reopening the aquarium popup.
    /// </summary>
    public void ShowFishDetals(FishBot bot)
    {
        popupAquqriumInfo.SetActive(false);
        ClickFish(bot);
    }

    public void CloseFishInfo()
    {
        Time.timeScale = 1;
        popupFishInfo.SetActive(false);
    }

    // окно паузы
    public void ButtonPause(bool pauseOn)
    {
        if (pauseOn)    // выключить
        {
            Time.timeScale = 0;
            popupPause.SetActive(true);
            MonoSingleton<AnalyticsPack.Analytics>.Instance.events.SendEventByName("Tap Resume PW");
        }
        else            // включить
        {
            Time.timeScale = 1;
            popupPause.SetActive(false);
        }
    }


    // Окно туториал
    public void ButtonTutor(bool pauseOn)
    {

        if (pauseOn)    // выключить
        {
            Time.timeScale = 0;
            popupTutor.SetActive(true);
            popupTutorMask.SetActive(true);

        }
        else            // включить
        {
            Time.timeScale = 1;
            popupTutor.SetActive(false);
            popupTutorMask.SetActive(false);
        }
    }

    // Окно магазина
    public void ButtonShop(bool shopon)
    {
        // The shop swaps music through the AudioSources on the objects named "InShop" and "Game",
        // so both must be active in the scene.
        if (shopon)
        {
            Time.timeScale = 0;
            popupShop.SetActive(true);
            SoundPlay("InShop");
            StopSoundPlay("Game");
            MonoSingleton<AnalyticsPack.Analytics>.Instance.events.SendEventByName("Shop");
            ShopController.Instance.UpdateShop();
        }
        else
        {
            Time.timeScale = 1;
            popupShop.SetActive(false);
            StopSoundPlay("InShop");
            SoundPlay("Game");
            MonoSingleton<AnalyticsPack.Analytics>.Instance.events.SendEventByName("Close Shop");
        }
    }

    void LoadPlayerPrefs()
    {
        score = PlayerPrefs.GetInt("scores");
    }

    /// <summary>
    /// Copies the shop's score into the field and into every label in money. An empty array only
    /// updates the field.
    /// </summary>
    void UpdateMoney()
    {
        score = ShopController.Instance.scores;
        foreach (Text t in money) {
            t.text = score.ToString();
        }
    }

    public void ShowLevel()
    {
        textLevel.text = level.Count.ToString();
        // Image.fillAmount is clamped to the 0–1 range.
        barExp.fillAmount = level.Progress;
        levelCurent = level.Count;
    }

    void Update()
    {
        
    }

    /// <summary>
    /// OnEnable runs right after Awake, so ShopController.Instance must resolve by then. OnDisable
    /// must remove this same handler, or the static event keeps calling the shop.
    /// </summary>
    private void OnEnable()
    {
        MoneyEvents.OnAddMoney += ShopController.Instance.AddMoney;
        EventManager.AddEventListener(GameEventNames.UPDATE_GUI, UpdateMoney);
    }

    private void OnDisable()
    {
        MoneyEvents.OnAddMoney -= ShopController.Instance.AddMoney;
        EventManager.RemoveEventListener(GameEventNames.UPDATE_GUI, UpdateMoney);
    }

    public void RewardAds()
    {
        // The int cast drops any fractional part of the reward, so 25.9 becomes 25.
        ShopController.Instance.AddMoney((int)AdsLoader.GetDelay("reward1", false));
    }
}
