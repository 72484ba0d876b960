/*
 * Shows short notices one at a time in a text label over a plate image. Add looks up the English
 * text for a MessageKind, queues it and starts the display if nothing is showing. A coroutine
 * fades the text in over half a second, holds it for two seconds, fades it out, hides both UI
 * objects and then takes the next queued notice. Notices therefore never overlap and appear in
 * arrival order, with the isShow flag gating the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessagesController : MonoBehaviour
{
    private static MessagesController instance;

    public enum MessageKind
    {
        bornNew,
        makeChild,
        deadForTime,
        deadForFood,
        NeedMoreLevel,
        ToManyAnimals,
        AquaClear,
        DirtyAqua,
        ToManyValter,
        NewValter,
        FishGrow,
        NewDecor,
        AquaFull,
        Sellfish,
        NewFish,
        SellDecor,
        ValterMax,
        fishNotGlad,
        fishGlad,
        NeedMoreDecor
    }

    /// <summary>
    /// Pairs a notice kind with its looked-up text and an optional suffix that is appended when the
    /// notice is shown.
    /// </summary>
    [System.Serializable]
    public class Masssage : MonoBehaviour
    {

        public MessageKind key;
        public string stringValue;
        public string addToMassage;

        public Masssage(MessageKind _key, string _stringValue, string _addToMassage)
        {
            key = _key;
            stringValue = _stringValue;
            addToMassage = _addToMassage;
        }

        public Masssage(MessageKind _key, string _stringValue)
        {
            key = _key;
            stringValue = _stringValue;
            addToMassage = string.Empty;
        }
    }

    private string srtingmassage;
    public Text textMassage;
    public Image plateMassage;
    private string timeToShow;

    private List<Masssage> massagesQueue = new List<Masssage>();
    [SerializeField]
    private bool isShow;
    private Color startColor;
    /// <summary>
    /// Each of the 20 MessageKind values has an entry here; Add indexes the table directly, so a
    /// kind without an entry would throw KeyNotFoundException.
    /// </summary>
    private Dictionary<MessageKind, string> Massages = new Dictionary<MessageKind, string>{
        { MessageKind.bornNew, " New little animal are born!" },
        { MessageKind.makeChild, "New animal have bred! "},
        { MessageKind.deadForTime, "Animal died from oldness! "},
        { MessageKind.deadForFood, "Animal died from hunger!" },
        { MessageKind.AquaClear, "You've cleaned the aquarium.  " },
        { MessageKind.DirtyAqua, "The glass is dirty. " },
        { MessageKind.FishGrow, "The animal has grown! "},
        { MessageKind.NewDecor, "You've invested the new decoration. " },
        { MessageKind.Sellfish, "You've sold your animal."},
        { MessageKind.NewFish, " You've got new animal."},
        { MessageKind.SellDecor, "You've sold all decorations. "},
        { MessageKind.fishNotGlad, "is unhappy! "},
        { MessageKind.fishGlad, "  is happy!"},
        { MessageKind.AquaFull , "Aviary full"},
        {MessageKind.NeedMoreDecor, "Need more decor"},
        { MessageKind.ValterMax, "Maximum Aviary"},
        { MessageKind.NewValter, "New Aviary"},
        { MessageKind.ToManyValter, "To many Aviary"},
        { MessageKind.NeedMoreLevel , "Need more level"},
        { MessageKind.ToManyAnimals, "To many animals"}
    };

    /// <summary>
    /// Found by scene search on first use and cached; it stays null while the scene has no
    /// MessagesController.
    /// </summary>
    public static MessagesController Insatance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MessagesController>();
            }
            return instance;
        }
    }

    private void Start()
    {
    }

    public void Add(MessageKind mas)
    {
        massagesQueue.Add(new Masssage(mas, Massages[mas]));
        MassageAdd();
    }

    /// <summary>
    /// The suffix follows the table text with no separator: NewDecor with "+5" shows "You've
    /// invested the new decoration. +5".
    /// </summary>
    public void Add(MessageKind mas, string add)
    {
       massagesQueue.Add(new Masssage(mas, Massages[mas], add));
       MassageAdd();
    }

    void MassageAdd()
    {
        if (!isShow)
        {
            ShowMassage();
        }
    }

    void ShowMassage()
    {
        // The coroutine sets isShow on its first step, which runs inside StartCoroutine, so a
        // nested Add during this call cannot start a second display.
        if (massagesQueue.Count > 0 && !isShow)
        {
            StartCoroutine(ShowMassageCoroutine(massagesQueue[0]));
            massagesQueue.RemoveAt(0);
        }
    }

    IEnumerator ShowMassageCoroutine(Masssage mas)
    {
        isShow = true;
        // Every timing step uses unscaled or realtime values, so notices still fade and clear
        // while the game is paused.
        float toShow = 0.5f;
        float tShowStart = toShow;
        srtingmassage = mas.addToMassage;
        textMassage.gameObject.SetActive(true);
        plateMassage.gameObject.SetActive(true);
        textMassage.text = mas.stringValue + srtingmassage;
        Color fadeColor = textMassage.color;
        fadeColor.a = 0f;
        textMassage.color = fadeColor;
        fadeColor.a = 1f;
        while (toShow > 0)
        {
            toShow -= Time.unscaledDeltaTime;
            // Alpha rises linearly with elapsed time; when 0.2 s of the 0.5 s remain, alpha is
            // (0.5 - 0.2) / 0.5 = 0.6.
            fadeColor.a = (tShowStart - toShow) / tShowStart;
            textMassage.color = fadeColor;
            yield return 0;
        }
        yield return new WaitForSecondsRealtime(2f);
        fadeColor.a = 0f;
        toShow = 0.5f;

        while (toShow > 0)
        {
            toShow -= Time.unscaledDeltaTime;
            // The fade-out divides by the same 0.5, so alpha falls from 1 to 0; the plate image is
            // never faded and is only hidden at the end.
            fadeColor.a = toShow / tShowStart;
            textMassage.color = fadeColor;
            yield return 0;
        }
        textMassage.gameObject.SetActive(false);
        plateMassage.gameObject.SetActive(false);
        // Cleared only after the fade-out, so a notice added during it waits its turn; chains to
        // the next queued notice, if any.
        isShow = false;
        ShowMassage();
    }

    private void Update()
    {

    }
}
