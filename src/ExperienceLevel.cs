/*
 * Tracks player experience and level. Initialize turns the LevelExp sheet into a static table of
 * mission rewards, and CompleteMission adds the reward of each matching mission through AddExpL.
 * RecountLevel rebuilds the level and progress from the total saved in PlayerPrefs. Level costs
 * grow with progressStep, and GameManager.Instance.ShowLevel refreshes the display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExperienceLevel : MonoBehaviour
{

    static ExperienceLevel instance;

    public bool initialized;

    public static ExperienceLevel Instance
    {
        get
        {
            if (instance == null)
                instance = GameObject.FindObjectOfType<ExperienceLevel>();
            return instance;
        }
    }


    [Serializable]
    public class CloudMission
    {
        public string task;
        public int reward;
    }


    [Serializable]
    public class Mission
    {
        public TaskType task;
        public int reward;

    }

    /// <summary>
    /// Static and null until Initialize runs, so Initialize has to run before CompleteMission.
    /// </summary>
    public static Mission[] missions;

    public int progressStep;
    public int Count { get { return count; } }

    int totalExp;

    public float Progress { get { return progress; } }

    int count;
    int toNextLevelTotal;
    int incurrentLevel;
    float progress;

    public ExperienceLevel(int step)
    {
        progressStep = step;
    }



    public void Start()
    {
    }

    public static bool CompleteMission(TaskType progressType)
    {

        foreach (var mission in missions)
        {

            // Every row with this task adds its reward, so duplicate rows add more than once.
            if (mission.task == progressType)
            {
                Instance.AddExpL(mission.reward);
            }
        }

        return false;
    }

    public void Initialize()
    {

        if (!initialized)
        {
            initialized = true;

            CloudMission[] cMissions = SheetReader.ReadSheet<CloudMission>(GameManager.balanceSheetId, "LevelExp");

            missions = new Mission[cMissions.Length];


            for (int i = 0; i < cMissions.Length; i++)
            {
                missions[i] = new Mission();
                missions[i].reward = cMissions[i].reward;
                // Enum.Parse throws ArgumentException if a task name from the sheet matches no
                // TaskType member.
                missions[i].task = (TaskType)Enum.Parse(typeof(TaskType), cMissions[i].task);
            }
        }
    }



    public void AddExpL(int add)
    {
        totalExp += add;

        PlayerPrefs.SetInt("totalExp", totalExp);

        // A call gains at most one level. Example with step 100: at level 0 with 80 of 100, adding
        // 50 uses 20 to fill the level and carries 30 over. Count becomes 1, the next threshold is
        // 200 and progress is 0.15.
        if (toNextLevelTotal - incurrentLevel <= add)
        {
            incurrentLevel = add - (toNextLevelTotal - incurrentLevel);
            count++;
            toNextLevelTotal = (count + 1) * progressStep;
        }
        else
        {
            incurrentLevel += add;
        }

        progress = (float)incurrentLevel / toNextLevelTotal;

        GameManager.Instance.ShowLevel();
    }

    public void RecountLevel()
    {
        int readExp = PlayerPrefs.GetInt("totalExp", 0);
        totalExp = readExp;
        count = 0;
        toNextLevelTotal = progressStep;
        incurrentLevel = progressStep;

        progress = (float)incurrentLevel / toNextLevelTotal;

        // Level i costs progressStep*(i+1). Example with step 100 and 250 saved: level 1 takes 100
        // and leaves 150, which is below 200, so count is 1 and progress is 150/200 = 0.75. If all
        // 100 levels are paid, the starting values stay: count 0 and progress 1.
        for (int i = 0; i < 100; i++)
        {
            if ((readExp - progressStep * (i + 1)) >= 0)
            {
                readExp -= (progressStep * (i + 1));
            }
            else
            {
                count = i;
                toNextLevelTotal = progressStep * (i + 1);
                incurrentLevel = readExp;
                progress = ((float)incurrentLevel / toNextLevelTotal);
                GameManager.Instance.ShowLevel();
                return;
            }
        }

    }
}
