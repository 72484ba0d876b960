/*
 * Each frame, shows both buttons while any listed menu is active and hides them otherwise; null
 * entries are skipped.
 */
using UnityEngine;

namespace Menus
{
    public class ShowHide : MonoBehaviour
    {
        public GameObject[] menu; 
        public GameObject buttonOne; 
        public GameObject buttonTwo; 

        bool anyMenuOpen; 
        void Update()
        {
            anyMenuOpen = false; 
            foreach (GameObject m in menu)
            {
                if (m != null && m.activeSelf) anyMenuOpen = true; 
            }
            if (anyMenuOpen)
            { 
                // SetActive is called only when the state actually has to change.
                if(buttonOne != null  && !buttonOne.activeSelf) buttonOne.SetActive(true);
                if (buttonTwo != null && !buttonTwo.activeSelf) buttonTwo.SetActive(true) ; 

            }
            else
            { 
                if(buttonOne != null && buttonOne.activeSelf) buttonOne.SetActive(false); 
                if (buttonTwo != null && buttonTwo.activeSelf) buttonTwo.SetActive(false); 
            }
        }
    }
} 
