/*
 * Each time the object is enabled, shows its reward option only if AdsConfig.Ads is true.
 */
using UnityEngine;

public class NoMoneyController : MonoBehaviour
{

    public GameObject rewardOnNoMoney;

    private void OnEnable()
    {
        rewardOnNoMoney.SetActive(AdsConfig.Ads);
    }
	
}
