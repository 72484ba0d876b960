/*
 * Level-select button. LoadLevel saves its number as "levelCurrent" and loads the Game scene.
 * SetStars styles the button from a star count, where -1 means locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

    public int levelNumber;
    public Text textLevelNumber;
    public Sprite spriteButtonOpened;
    public Sprite spriteButtonLocked;

    public GameObject[] starsOpened;
    public GameObject[] starsLocked;


    public void LoadLevel()
    {
        // Resets the global timeScale so the loaded scene doesn't start frozen.
        Time.timeScale = 1;
        PlayerPrefs.SetInt("levelCurrent", levelNumber);
        Debug.Log("<color=yellow><b>Уровень " + levelNumber + " загружен</b></color>");
        Application.LoadLevel("Game");
    }

    /// <summary>
    /// -1 shows the locked sprite, hides all stars, disables clicking and clears the label. Counts
    /// from 0 to 3 show that many opened stars. For n=2, locked stars 0–1 and opened star 2 are
    /// hidden, and opened stars 0–1 are shown. Both arrays need at least 3 entries.
    /// </summary>
    public void SetStars(int n)
    {
        if (n == -1)
        {
            GetComponent<Image>().sprite = spriteButtonLocked;

            for (int i = 0; i < 3; i++)
            {
                starsOpened[i].SetActive(false);
                starsLocked[i].SetActive(false);
            }
            GetComponent<Button>().enabled = false; // denied pressing
            textLevelNumber.text = string.Empty;
        }
        else
        {
            GetComponent<Image>().sprite = spriteButtonOpened;

            for (int i = 0; i <= n - 1; i++)
            {
                starsLocked[i].SetActive(false);
            }

            for (int i = 0; i < n; i++)
            {
                starsOpened[i].SetActive(true);
            }
            for (int i = n; i < 3; i++)
            {
                starsOpened[i].SetActive(false);
            }
            textLevelNumber.text = levelNumber.ToString();
        }
    }
}
