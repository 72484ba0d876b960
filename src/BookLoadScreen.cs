/*
 * Shows a loading panel and a log text while ad data and one book's sheet data load, and listens
 * to AdsLoader and SheetReader only while enabled. OnAdsLoad and OnLoad each append a status line,
 * and book data also lists every character row. Restart shows the panel again and reloads scene 0.
 */
using UnityEngine;

using UnityEngine.UI;

public class BookLoadScreen : MonoBehaviour
{

    [SerializeField]
    GameObject loadingPanel;

    [SerializeField]
    Text charText;

    [SerializeField]
    string bookId;

    /// <summary>
    /// Set by the two load callbacks. OnLoad hides the panel only if adsLoaded is already true, so
    /// book data arriving first leaves the panel shown.
    /// </summary>
    bool adsLoaded;
    bool balanceLoaded;

    [System.Serializable]
    public class CharInfo
    {
        public string name;
        public int age;
        public float health;
    }

    // Use this for initialization
    void Start()
    {
        charText.text = "Загрузка данных..\n";
    }

    private void OnEnable()
    {
        loadingPanel.SetActive(true);
        AdsLoader.AddOnLoadListener(OnAdsLoad);
        SheetReader.AddOnLoadListener(OnLoad);
    }

    private void OnDisable()
    {
        AdsLoader.RemoveOnLoadListener(OnAdsLoad);
        SheetReader.RemoveOnLoadListener(OnLoad);
    }

    void OnAdsLoad(bool ok)
    {
        charText.text += (ok) ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
        adsLoaded = true;
        loadingPanel.SetActive(false);
    }


    void OnLoad(string id, bool succsess)
    {
        // Callbacks for any other sheet id are ignored.
        if (id == bookId)
        {
            CharInfo[] chars = SheetReader.ReadSheet<CharInfo>(bookId, "characters");
            if (chars != null)
            {
				// succsess picks the source line: cloud data when true, local file data when
				// false.
				charText.text += (succsess) ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
                for (int i = 0; i < chars.Length; i++)
                {
                    // Each character adds one line with its index, name, age in brackets and
                    // health in red, for example 0 - Hero (12) 0.5.
                    charText.text += i + " - " + chars[i].name + " (" + chars[i].age + ") <color=red>" + chars[i].health + "</color>\n";
                }
            }
			else
			{
				charText.text += (succsess)? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
			}
            balanceLoaded = true;
            if (adsLoaded) loadingPanel.SetActive(false);
        }
    }


    public void Restart()
    {
        loadingPanel.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    public void Reward()
    {
        charText.text = "Reward\n";
    }
}
