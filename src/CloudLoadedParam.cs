/*
 * Holds balance tables read from the GameManager.balanceSheetId sheet: satiety, living, decor and
 * reward rows. Instance finds the scene object on first access and then reuses it. Initialize
 * fills the arrays once and must run before the lookups here are used.
 */
using System;
using System.Linq;
using UnityEngine;

public class CloudLoadedParam : MonoBehaviour {

    public bool initialized;

    public static CloudLoadedParam Instance
    {
        get
        {
            if (instance == null)
                instance = GameObject.FindObjectOfType<CloudLoadedParam>();
            return instance;
        }
    }

    static CloudLoadedParam instance;

	public SatietyParam[] satietyParams;
	public LivingParam[] livingParams;
	public DecorParam[] decorParams;
	public Reward[] reward;

	[Serializable]
	public class SatietyParam
	{
		public int satiety;
		public float speedMultiply;
		public int happyRate;
	}

	[Serializable]
	public class LivingParam
	{
		public string lifePerriod;
		public float timeMultiple;
	}

	[Serializable]
	public class DecorParam
	{
		public float ratio;
		public int addHappy;
	}

	[Serializable]
	public class Reward
	{
		public int adsReward;
		public int amazonReward;
		public int startReward;
	}

    public void Initialize()
    {
        // The flag makes later calls do nothing, so the sheets are read only once per instance.
        if(!initialized)
        {
            initialized = true;
            satietyParams = SheetReader.ReadSheet<SatietyParam>(GameManager.balanceSheetId, "SatietyParam");
            livingParams = SheetReader.ReadSheet<LivingParam>(GameManager.balanceSheetId, "LivingParam");
            decorParams = SheetReader.ReadSheet<DecorParam>(GameManager.balanceSheetId, "DecorRate");
            reward = SheetReader.ReadSheet<Reward>(GameManager.balanceSheetId, "Reward");
            // Rows are sorted by ascending ratio, so ratios 0.5, 0.2 and 0.8 end up as 0.2, 0.5
            // and 0.8.
            decorParams = decorParams.OrderBy(p => p.ratio).ToArray();
        }
    }

	public SatietyParam GetSatietyParam(int _satiety)
	{
		if(satietyParams == null)
		{
			Debug.LogError("Данные по сытости не загружены");
		}
		if(satietyParams.Length == 0)
		{
			Debug.LogError("Данные по сытости не загружены");
		}
		// Returns the first row whose satiety equals the argument exactly. First throws
		// InvalidOperationException when no row matches.
		return satietyParams.First(p => p.satiety == _satiety);
	}

	void Start()
	{ }
}
