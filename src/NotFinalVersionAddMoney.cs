/*
 * Holds actions that grant experience or money, open ten levels or wipe saved prefs, but Start
 * destroys the GameObject before its first frame in play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NotFinalVersionAddMoney : MonoBehaviour
{
	
    void Start()
    {
        Destroy(this.gameObject);
    }
	   
    public void AddExp()
    {
        ExperienceLevel.CompleteMission(TaskType.SellAnimal);
    }
    public void AddMoney(int count)
    {
        ShopController.Instance.AddMoney(count);
    }
    public void MakeChild()
    {
    }
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        // Reloads the current scene after every PlayerPrefs key is deleted.
        SceneManager.LoadScene(Application.loadedLevel);
    }
    public void OpenLevel()
    {
        // Sets levelOpened_0 through levelOpened_9 to 1.
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetInt("levelOpened_" + i, 1);
        }
    }
	
   void Update ()
    {
		
	}
}
