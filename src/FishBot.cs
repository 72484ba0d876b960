/*
 * Drives one aquarium fish through a small state machine (wander, eat, mate, sink and die) and a
 * set of countdown timers that fire life events: growing up, dying of age, getting hungry, looking
 * for a mate and giving birth. Initialization copies saved data, enables the NavMeshAgent and
 * calls Activate, which picks a first point and builds the timers. Each frame Update steers toward
 * the current target, ticks the timers and re-gates mate searching. Arriving within 2 units
 * triggers the next step for the current state. Requested state changes go through
 * BrakeCurentStateFish, which consults canChangeState and stops the running state coroutine; Die
 * bypasses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class FishBot : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// One countdown: timerToEndCurrent falls from timerToEndStart while canCheckTimer is true. On
    /// reaching zero, timerEnd is set and act runs once. An action that wants to repeat must clear
    /// timerEnd and refill timerToEndCurrent itself.
    /// </summary>
    [Serializable]
    public class TimerFish
    {
        public TimerName name;
        public bool canCheckTimer;
        public bool timerEnd;
        public float timerToEndStart;
        public float timerToEndCurrent;
        public Action act;

        /// <summary>
        /// canCheckTimer and timerEnd start false, so a new timer waits at its full value until
        /// something enables it.
        /// </summary>
        public TimerFish( TimerName _name, float _timerToEndStart, Action _act)
        {
            name = _name;
            act = _act;
            timerToEndStart = _timerToEndStart;
            timerToEndCurrent = _timerToEndStart;
        }

        

    }
    public enum StateFish
    {
        SwimToPoint =0,
        Rotate = 1,
        MakeChild = 2,
        SwimAway = 3,
        Die = 4,
        SwimToWorm =5,
        SwimToGirl = 6,
        None = 7

    }
    /// <summary>
    /// Values 0–4 are the indexes of the matching entries in timerFishs as ActivateTimers builds
    /// them.
    /// </summary>
    public enum TimerName
    {
        Adult =0,
        Die=1,
        Hangry = 2,
        ToFindGirl=3,
        WithBaby = 4,
        JustStay = 5
    }
    public enum TargetType
    {
        Point = 0,
        Worms = 1,
        Baby =2,
        Away = 3
    }
    [Header("another script")]
    public AnimalManagger parrentMannager;
    AlgaController algaController;
    public AnimalCustomize animalCustomize;
   
    // Load Param
    [Header("Lod Param")]
    public string name;
    public int typeInt;
    public bool isMale;
    public int material;
    public bool adult;
    public int prise;
    public float lifeTime;
    // chenger param
    [Header("Change param")]
    public bool dead;
    float speed;
    public float startSpeed;
    public float speedMultiply;
    public float hungryRateFloat;
    public int hungryRateInt;
    public int happyRate;
    public int hungry;
    public bool withBaby;
    [SerializeField] int satiety;
    /// <summary>
    /// Clamped to 0..3. Dropping below zero kills the fish: at 0, one more ActionHangry gives -1,
    /// posts the starvation message, calls Die and stores 0. Raising past 3 keeps 3, so eating when
    /// full adds nothing.
    /// </summary>
    public int Satiety
    {
        get
        {
            return satiety;
        }
        set
        {
            if (value < 0)
            {
                
                MessagesController.Insatance.Add(MessagesController.MessageKind.deadForFood);
                Die();
                satiety = 0;
            }
            else if (value > 3)
            {
                satiety = 3;
            }
            else
            {
                satiety = value;
            }
        }
    }
    float rotationSpeed;
    [Header("Timers ")]
    public float activeTimer;
    [SerializeField] TimerFish[] timerFishs;
    [SerializeField] bool timerActivate;

    // for parrentss
    [Header("for Baby")]
    public FishBot parrent;
    public bool haveBaby;
    public bool isMama;
    //target
    [Header("Target")]
    public Worm targetWorm;
    public FishBot targetBaby;
    public Vector3 targetAway;
    public Vector3 targetPoint;

    //Movement 
    [Header("State")]
    public StateFish stateFish;
    [Header("Move")]
    [SerializeField] Animator animator;
    Animation animationFish;

    NavMeshAgent agent;
    [SerializeField] Vector3 target;
    [SerializeField] Transform targetTransform;
    Rigidbody rb;

    Coroutine stateCoroutine;
    /// <summary>
    /// Keyed by the requested state; each value lists the current states that state may be entered
    /// from. For example, SwimToPoint is entered only from None, and SwimToGirl cannot interrupt
    /// MakeChild or Die.
    /// </summary>
    Dictionary<StateFish, StateFish[]> canChangeState = new Dictionary<StateFish, StateFish[]>()
    {
        {StateFish.Die,  new StateFish [7] {StateFish.None, StateFish.MakeChild, StateFish.Rotate, StateFish.SwimAway, StateFish.SwimToPoint, StateFish.SwimToWorm, StateFish.SwimToGirl} },
        {StateFish.MakeChild,  new StateFish [6] {StateFish.None, StateFish.Rotate, StateFish.SwimAway, StateFish.SwimToPoint, StateFish.SwimToWorm, StateFish.SwimToGirl} },
        {StateFish.Rotate,  new StateFish [2] {StateFish.None, StateFish.SwimToPoint} },
        {StateFish.SwimAway,  new StateFish [4] {StateFish.None, StateFish.Rotate,  StateFish.SwimToPoint, StateFish.SwimAway} },
        {StateFish.SwimToPoint,  new StateFish [1] {StateFish.None } },
        {StateFish.SwimToWorm,  new StateFish [5] {StateFish.None, StateFish.Rotate, StateFish.SwimAway, StateFish.SwimToPoint, StateFish.SwimToWorm} },
        {StateFish.SwimToGirl,  new StateFish [5] {StateFish.None, StateFish.Rotate, StateFish.SwimAway, StateFish.SwimToPoint, StateFish.SwimToWorm} },
        {StateFish.None,  new StateFish [4] {StateFish.None, StateFish.Rotate, StateFish.SwimToPoint, StateFish.SwimToWorm} }
    };


    private void Awake()
    {
        animalCustomize = GetComponentInChildren<AnimalCustomize>();
        algaController = GetComponentInChildren<AlgaController>();
        agent = GetComponent<NavMeshAgent>();
        // Kept off until Initialization turns it on.
        agent.enabled = false;
    }
    void Start()
    {

        rb = GetComponentInChildren<Rigidbody>();
        // Physics must not spin the body; facing is set by hand in SwimToTarget.
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        animator = GetComponent<Animator>();
    }


    public string TimeEnd()
    {
        // A juvenile shows its growing-up time and an adult its remaining lifetime; "00" rounds to
        // whole seconds with at least two digits, e.g. 7.6 gives "08".
        return (!adult ? timerFishs[(int)TimerName.Adult].timerToEndCurrent : timerFishs[(int)TimerName.Die].timerToEndCurrent).ToString("00");
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log(eventData.position);
        // Clicks on a dead fish are not passed to the game manager.
        if (stateFish != StateFish.Die)
        {
            GameManager.Instance.ClickFish(this);
        }

    }



    //start
    public void ActivateTimers(float timer)
    {
        timerActivate = true;
        // Each timer length is the base value times a per-event multiplier from livingParams, e.g.
        // 100 × 0.5 = 50 s. ToFindGirl reads livingParams[5] and WithBaby reads livingParams[3],
        // not their enum positions.
        timerFishs = new TimerFish[5];
        timerFishs[(int)TimerName.Adult] = new TimerFish(TimerName.Adult, timer * CloudLoadedParam.Instance.livingParams[0].timeMultiple, ActionAdult);
        timerFishs[(int)TimerName.Die] = new TimerFish(TimerName.Die, timer * CloudLoadedParam.Instance.livingParams[1].timeMultiple, ActionDie);
        timerFishs[(int)TimerName.Hangry] = new TimerFish(TimerName.Hangry, timer * CloudLoadedParam.Instance.livingParams[2].timeMultiple, ActionHangry);
        timerFishs[(int)TimerName.ToFindGirl] = new TimerFish(TimerName.ToFindGirl, timer * CloudLoadedParam.Instance.livingParams[5].timeMultiple, FindGirl);
        timerFishs[(int)TimerName.WithBaby] = new TimerFish(TimerName.WithBaby, timer * CloudLoadedParam.Instance.livingParams[3].timeMultiple, GiveBirth);

        // A juvenile counts down only to adulthood and an adult only to death; hunger and mate
        // search run for adults only, and WithBaby stays off until conception.
        timerFishs[(int)(adult ? TimerName.Die : TimerName.Adult)].canCheckTimer = true;
        timerFishs[(int)TimerName.Hangry].canCheckTimer = adult;
        timerFishs[(int)TimerName.ToFindGirl].canCheckTimer = adult;

        speedMultiply = 1;

    }

    void FindGirl()
    {
        // The timer refills before the checks below, so it keeps repeating even when this call
        // returns early.
        timerFishs[(int)TimerName.ToFindGirl].timerEnd = false;
        timerFishs[(int)TimerName.ToFindGirl].timerToEndCurrent = timerFishs[(int)TimerName.ToFindGirl].timerToEndStart;

        // Proverka  
        if (!adult)
            return;
        if (haveBaby)
            return;
        if (!isMale)
            return; // Не ищут подругу  

        // Pairs with the first fish in the manager's list that is a free adult of the other sex,
        // is alive, is not the caller and is not already carrying young; the manager arranges the
        // meeting.
        for (int i = 0; i < parrentMannager.fishs.Count; i++)
        {
            var fish = parrentMannager.fishs[i];
            if (fish.CanBeFather() && fish != this && isMale != fish.isMale && !fish.haveBaby)
            {

                parrentMannager.FishSwimToMakeChild(this, fish);
                break;
            }
        }
    }
    public bool CheckCanFindGIrl()
    {
        // Called every frame from Update to gate the ToFindGirl timer: this fish's satiety-based
        // happiness plus the manager's must reach the per-type threshold from shop data, and the
        // fish must be a free, living adult male.
        if (HappyRate() + parrentMannager.HappyRate() >= ShopController.Instance.animalShop.cloudAnimalItem[typeInt].needHappyToFuck && CanBeFather() && isMale)
        {
            return true;
        };
        return false;
    }
    public bool CanBeFather()
    {
        if (adult && parrent == null && stateFish != StateFish.Die)
            return true;
        return false;
    }
    //Timers action
    public void GiveBirth()
    {
        // Random.Range with int arguments excludes the upper bound, so this is always 1.
        int countBaby = UnityEngine.Random.Range(1, 2);
        // The birth goes ahead while the count is at or below the current container's maximum;
        // otherwise the pregnancy is dropped and the WithBaby timer refilled.
        if (parrentMannager.AnimalCount <= ShopController.Instance.valterShop.cloudContainerItem[ShopController.Instance.CurrentValter].maxAnimal)
        {
            parrentMannager.currentValter.AddAnimal(material, transform.localPosition);
            ExperienceLevel.CompleteMission(TaskType.GrowAChild);
            MessagesController.Insatance.Add(MessagesController.MessageKind.bornNew);
        }
        else
        {
            haveBaby = false;
            timerFishs[(int)TimerName.WithBaby].timerToEndCurrent = timerFishs[(int)TimerName.WithBaby].timerToEndStart;
            timerFishs[(int)TimerName.WithBaby].timerEnd = false;
        }
        // Whatever the outcome, the pregnant look is cleared, WithBaby stops and the Die countdown
        // paused at mating resumes.
        animalCustomize.SetWithBaby(false);

        withBaby = false;

        // reset timer
        timerFishs[(int)TimerName.WithBaby].canCheckTimer = false;
        timerFishs[(int)TimerName.Die].canCheckTimer = true;

    }
    public void ActionAdult()
    {
        
        // Juveniles run at half scale (see Activate); this restores full size.
        transform.localScale = Vector3.one;
        Destroy(Instantiate(PrefabManagger.Instance.adultParticleSmall, transform.position, Quaternion.identity), 3);
        // The manager chooses the sex at adulthood, and the look is rebuilt without the juvenile
        // flag.
        if (parrentMannager.CheckNeedMan(this))
        {
            isMale = true;
            animalCustomize.SetParam(true, material,false);

        }
        else
        {
            isMale = false;
            animalCustomize.SetParam(false, material, false);
        }
        adult = true;
        // Swaps from the growth timer to the adult set: lifetime, hunger and mate search.
        timerFishs[(int)TimerName.Adult].canCheckTimer = false; // timer Adult End
        timerFishs[(int)TimerName.Die].canCheckTimer = true;
        timerFishs[(int)TimerName.Hangry].canCheckTimer = true;  // timer hangry activate
        timerFishs[(int)TimerName.ToFindGirl].canCheckTimer = true;
        Debug.Log("ActionAdult");
        if (parrentMannager.FindWorm(transform.position) != null)
        {
            WormAddNew();
        }
        MessagesController.Insatance.Add(MessagesController.MessageKind.FishGrow);
        parrentMannager.Save();
    }
    public void ActionDie()
    {
        MessagesController.Insatance.Add(MessagesController.MessageKind.deadForTime);
        Die();
    }
    void Die()
    {
        // The state is set directly, bypassing canChangeState, so Die always wins; the running
        // state coroutine stops, so no later swim state replaces it.
        stateFish = StateFish.Die;
        if (stateCoroutine != null)
            StopCoroutine(stateCoroutine);
        timerFishs[(int)TimerName.Adult].canCheckTimer = false;
        timerFishs[(int)TimerName.Hangry].canCheckTimer = false;
        timerFishs[(int)TimerName.ToFindGirl].canCheckTimer = false;
        GameManager.Instance.SoundPlay("Dead");
        speed = 0;
        if (agent != null)
            agent.enabled = false;
        // Colliders are switched off so the body no longer collides or receives raycasts while it
        // sinks.
        Collider[] childs = GetComponentsInChildren<Collider>();
        foreach (var child in childs)
        {
            child.enabled = false;
        }
        // DieCoroutine sinks the body, then removes and destroys it.
        StartCoroutine(DieCoroutine());
    }
    public void ActionHangry()
    {
        // Starting from 2 at Activate, three hunger periods without food go 2, 1, 0, -1, and the
        // last one kills the fish through Satiety.
        Satiety -= 1;
        timerFishs[(int)TimerName.Hangry].canCheckTimer = true;
        timerFishs[(int)TimerName.Hangry].timerEnd = false;
        timerFishs[(int)TimerName.Hangry].timerToEndCurrent = timerFishs[(int)TimerName.Hangry].timerToEndStart;
        Debug.Log("ActionHangry");
    }

    /// <summary>
    /// Drops whatever the fish was doing and starts wandering again after a 1 s pause, unless it
    /// is dead. The pause is the state coroutine, so a new state taken meanwhile stops it.
    /// </summary>
    void FreeState()
    {
        if (stateFish == StateFish.Die)
            return;
        stateFish = StateFish.None;
        if (stateCoroutine != null)
            StopCoroutine(stateCoroutine);
        stateCoroutine = StartCoroutine(WaitingForFreeSwimCoroutine());

    }
    //Swim to Worm
    public void WormAddNew()
    {
        // Allowed only if the table permits SwimToWorm from the current state; juveniles are never
        // sent to a worm.
        if (BrakeCurentStateFish(StateFish.SwimToWorm))
        {

            if (adult)
            {
                // The target is whatever worm the manager picks for this position.
                targetWorm = parrentMannager.FindWorm(transform.position);
                if (targetWorm != null)
                {
                    stateFish = StateFish.SwimToWorm;
                    SwinToObject(TargetType.Worms);
                }
                else Debug.Log("no target worms ");

            }


        }
    }
    public void WormRemoveInFish(Worm worm)
    {
        // Only the fish chasing the removed worm reacts: it takes another worm if one exists,
        // otherwise it goes back to wandering.
        if (targetWorm == worm)
        {
            if (parrentMannager.FindWorm(transform.position) != null)
            {
                WormAddNew();
            }
            else
            {
                FreeState();
            }

        }

    }



    public void AbortFish()
    {


        Debug.LogError("ABORT");
        isMama = false;
        // parrent is cleared before the partner's AbortFish runs, so when the partner calls back,
        // this fish already has none and the recursion stops after one round trip.
        if (parrent != null)
        {
            var parr = parrent;
            parrent = null;
            parr.AbortFish();
            FreeState();
        }
    }


    //Swim To Girl
    public void SwimToGirl()
    {
        // When the table refuses the change, the pairing is dropped by clearing parrent.
        if (BrakeCurentStateFish(StateFish.SwimToGirl))
        {
            stateFish = StateFish.SwimToGirl;
            // targetBaby holds the partner fish here, so Update follows its Transform as it moves.
            targetBaby = parrent;
            SwinToObject(TargetType.Baby);
        }
        else
            parrent = null;
    }
    //Make Baby
    public void MakeChild()
    {

        if (BrakeCurentStateFish(StateFish.MakeChild))
        {
            // A zero multiplier holds the fish still for the mating period.
            speedMultiply = 0;

            stateFish = StateFish.MakeChild;
            // The lifetime countdown pauses during mating; MakeChildCoroutine or GiveBirth
            // restarts it.
            timerFishs[(int)TimerName.Die].canCheckTimer = false;

            if (parrent == null)
            {
                Debug.Log("Уже при зачатии потярялся   партнер ");
            }
            // Only the mother spawns the effect, at the midpoint of the two fish, so only while
            // parrent is set.
            else if (isMama)
            {
                var part = Instantiate(PrefabManagger.Instance.loveParticle, (transform.position + parrent.transform.position) / 2, Quaternion.identity);
                GameManager.Instance.SoundPlay("WowEffect");
                Destroy(part, 6);
            }
            // BrakeCurentStateFish has just stopped and cleared any running coroutine, so the 6 s
            // mating coroutine starts here.
            if (stateCoroutine == null)
                stateCoroutine = StartCoroutine(MakeChildCoroutine());
        }
    }

    /// <summary>
    /// Returns false when the table forbids leaving the current state for the requested one.
    /// Otherwise it stops the running state coroutine, clears the target field of the state being
    /// left and returns true; the caller then sets the new state. Example: moving from SwimToPoint
    /// to SwimToWorm is allowed and zeroes targetPoint, while SwimToWorm to SwimToPoint is refused
    /// because only None may lead there.
    /// </summary>
    bool BrakeCurentStateFish(StateFish newStatrFish)
    {
        if (canChangeState.ContainsKey(newStatrFish))
        {
            if (canChangeState[newStatrFish].Contains(stateFish))
            {
                Debug.Log("CanChange" + stateFish + newStatrFish);
                //Delete current StateFish
                if (stateCoroutine != null)
                {
                    StopCoroutine(stateCoroutine);
                    stateCoroutine = null;
                }
            }
            else
            {
                return false;
            }
        }

        switch (stateFish)
        {
            case StateFish.Die:

                break;
            case StateFish.MakeChild:

                break;
            case StateFish.Rotate:

                break;
            case StateFish.SwimAway:
                targetAway = Vector3.zero;

                break;
            case StateFish.SwimToPoint:
                targetPoint = Vector3.zero;

                break;
            case StateFish.SwimToWorm:
                targetWorm = null;

                break;
            case StateFish.SwimToGirl:
                targetBaby = null;
                break;
        }

        return true;
    }

    IEnumerator MakeChildCoroutine()
    {

        // After 6 s the fish moves again and the pair ends; a mother not already carrying young
        // becomes pregnant and her WithBaby timer starts.
        yield return new WaitForSeconds(6);

        speedMultiply = 1;
        parrent = null;
        MessagesController.Insatance.Add(MessagesController.MessageKind.makeChild);
        if (isMama)
        {
            if (!haveBaby)
            {
                haveBaby = true;
                Debug.Log(" Чудо рождения ");
                ExperienceLevel.CompleteMission(TaskType.MakeAChild);
                animalCustomize.SetWithBaby(true);
                withBaby = true;
                timerFishs[(int)TimerName.WithBaby].canCheckTimer = true;
            }
            else
            {
                Debug.Log("Родила рыба которая уже рожала ");
            }
        }
        // The Die countdown paused at mating runs again, except for a mother carrying young, whose
        // countdown resumes at birth.
        timerFishs[(int)TimerName.Die].canCheckTimer = !withBaby;
        FreeState();
    }
    IEnumerator WaitingForFreeSwimCoroutine()
    {

        // Wandering resumes after a 1 s pause at a random position from the manager.
        yield return new WaitForSeconds(1);
        targetPoint = FindNewPoint();
        stateFish = StateFish.SwimToPoint;
        SwinToObject(TargetType.Point);
    }
    void Update()
    {

        // Point and Away targets are fixed Vector3 values, while partner and worm targets are
        // Transforms read each frame; in Rotate, MakeChild, None and Die the fish is not steered.
        if (stateFish == StateFish.SwimToPoint || stateFish == StateFish.SwimAway)
        {
            SwimToTarget(target);
        }
        if (stateFish == StateFish.SwimToGirl || stateFish == StateFish.SwimToWorm)
        {
            SwimToTarget(targetTransform);
        }
        if (timerActivate)
        {
            Timers();
            // activeTimer mirrors the countdown that TimeEnd displays.
            activeTimer = timerFishs[(int)(adult ? TimerName.Die : TimerName.Adult)].timerToEndCurrent;
            // Recomputed every frame, so this overrides any value an action set for the ToFindGirl
            // timer.
            timerFishs[(int)TimerName.ToFindGirl].canCheckTimer = CheckCanFindGIrl();
        }
    }

    /// <summary>
    /// Decrements and firing happen on different frames: with 0.01 s left and a 0.02 s frame, the
    /// value becomes -0.01 and the action fires on the next frame. An action may enable or disable
    /// other timers within the same loop.
    /// </summary>
    void Timers()
    {

        for (int i = 0; i < timerFishs.Length; i++)
        {
            if (timerFishs[i].canCheckTimer && !timerFishs[i].timerEnd)
            {
                if (timerFishs[i].timerToEndCurrent > 0)
                {
                    timerFishs[i].timerToEndCurrent -= Time.deltaTime;
                }
                else
                {
                    timerFishs[i].timerEnd = true;
                    timerFishs[i].act();

                }
            }
        }
    }







    //other
    void SwinToObject(TargetType targetType)
    {
        // Sets the target and a speed profile: Away is ten times startSpeed with fast turning,
        // Baby twice, and Worms is scaled by the satiety parameter (startSpeed 1 × 1.5 = 1.5).
        // Every case except Baby ends any pairing.
        switch (targetType)
        {
            case TargetType.Away:
                target = targetAway;
                speed = startSpeed * 10;
                rotationSpeed = 5;
                parrent = null;
                break;

            case TargetType.Point:
                target = targetPoint;
                speed = startSpeed;
                rotationSpeed = 1;
                parrent = null;
                break;
            case TargetType.Baby:
                targetTransform = targetBaby.transform;

                speed = startSpeed * 2;
                rotationSpeed = 1;
                break;
            case TargetType.Worms:
                targetTransform = targetWorm.transform;
                float baffSpeed = CloudLoadedParam.Instance.GetSatietyParam(Satiety).speedMultiply;
                speed = startSpeed * baffSpeed;
                rotationSpeed = 1;
                parrent = null;
                break;


            default:
                break;
        }
    }


    void SwimToTarget(Transform targ)
    {
        // Reads the position each call, so a moving partner or worm is followed.
        SwimToTarget(targ.position);
    }
    void SwimToTarget(Vector3 targ)
    {
        // Uses rigidbody velocity when there is no agent, otherwise the agent's destination and
        // speed; a zero speedMultiply during mating or death stops either way.
        if (agent == null)
            rb.velocity = (targ - transform.position).normalized * speed * speedMultiply;
        else
        {
            agent.SetDestination(targ);
            agent.speed = speed * speedMultiply;
        }

        if (animationFish != null)
        {
            animationFish[animationFish.clip.name].speed = 0.5f * speed * speedMultiply;
        }
        else
        {
            // The animator gets speed relative to startSpeed: 1 when wandering, 10 when swimming
            // away.
            animator.SetFloat("MoveForward", (speed * speedMultiply) / startSpeed);
        }
        Vector3 targDirection = -transform.position + targ;
        // Turns a fraction rotationSpeed × deltaTime of the way toward the target each frame, so
        // faster rotationSpeed turns sharper.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.LookRotation(targDirection), rotationSpeed * Time.deltaTime);


        // Within 2 units counts as arrival, and the current state decides what happens next.
        if (targDirection.magnitude < 2)
        {
            switch (stateFish)
            {
                case StateFish.SwimToPoint:
                    targetPoint = FindNewPoint();
                    SwinToObject(TargetType.Point);
                    break;
                case StateFish.SwimAway:
                    FreeState();
                    break;
                case StateFish.SwimToGirl:

                    if (parrent == null)
                    {
                        Debug.Log("  Cant find PARA");
                    }
                    else
                    {
                        // Each partner calls MakeChild on its own arrival; only the mother spawns
                        // the effect.
                        MakeChild();// MakeChildStart
                    }

                    break;
                case StateFish.SwimToWorm:

                    animator.SetTrigger("eat");
                    // Eating raises satiety by one (capped at 3) and hands the worm back to the
                    // manager for removal.
                    Satiety += 1;
                    parrentMannager.WormRemove(targetWorm);
                    ExperienceLevel.CompleteMission(TaskType.Eat);

                    break;
            }
        }
    }
   
    
    IEnumerator DieCoroutine()
    {
        // With gravity off, the body sinks at 0.1 units/s for 10 s, about one unit in total,
        // before being removed from the manager and destroyed.
        float deadTime = 10;
        dead = true;

        if (animationFish != null)
        {
            animationFish[animationFish.clip.name].speed = 0f;
        }
        else
        {
            animator.SetTrigger("die");
        }
        animator.SetBool("dead", true);
        speedMultiply = 0;
        Collider[] childs = GetComponentsInChildren<Collider>();
        foreach (var child in childs)
        {
            child.enabled = false;
        }
        rb.useGravity = false;



        rb.constraints = RigidbodyConstraints.FreezeRotation;
        while (deadTime > 0)
        {

            rb.velocity = Vector3.down * 0.1f;
            deadTime -= Time.deltaTime;


            yield return null;
        }

        parrentMannager.RemoveFish(this);
        Destroy(gameObject);

    }

    IEnumerator SwimAwayCoroutine()
    {
        // After a 2 s pause the fish returns to wandering through FreeState.
        yield return new WaitForSeconds(2);

        Debug.Log("SwimAway end ");
        FreeState();
    }


    public int HappyRate()
    {
        // Looks up happiness for the current satiety and also stores it in happyRate.
        happyRate = CloudLoadedParam.Instance.GetSatietyParam(Satiety).happyRate;
        return happyRate;
    }
    public int HappyFase()
    {
        // Maps satiety to a display index: 3→1, 2→3, 1→2 and 0→0.
        int happyClour = 0;
        if (Satiety == 3)
        {
            happyClour = 1;
        }
        else if (Satiety == 2)
        {
            happyClour = 3;
        }
        else if (Satiety == 1)
        {
            happyClour = 2;
        }
        else if (Satiety == 0)
        {
            happyClour = 0;
        }



        return happyClour;
    }
    public void Initialization(AnimalParam data)
    {
        isMale = data.isMale;
        typeInt = data.animalType;
        adult = data.isAdult;
        haveBaby = data.isHaveBaby;
        material = data.material;
        name = data.name;
        // The last argument marks the look as juvenile when the fish is not adult.
        animalCustomize.SetParam(isMale, material, !adult);

        // Turned off in Awake, so movement through the agent only starts from here.
        agent.enabled = true;

        Activate();
    }

    public void Activate()
    {
        targetPoint = FindNewPoint();
        SwinToObject(TargetType.Point);
        speed = startSpeed;
        // Every activation resets satiety to 2, the middle of its 0..3 range.
        Satiety = 2;
        // Juveniles start at half scale until ActionAdult sets full size.
        transform.localScale = Vector3.one * (adult ? 1 : 0.5f);
        stateFish = StateFish.SwimToPoint;
        // lifeTime is the base from which ActivateTimers scales every timer.
        ActivateTimers(lifeTime);
    }
    /// <summary>
    /// Сохраняем при выставке , как пример //for save
    /// </summary>
    public AnimalParam SaveBySell()  //  AnimalParam
    {
        // Only identity fields are copied; satiety, timers, state and targets are not kept.
        AnimalParam animal = new AnimalParam();
        animal.isMale = isMale;
        animal.animalType = typeInt;
        animal.isAdult = adult;
        animal.name = name;
        animal.isHaveBaby = haveBaby;
        animal.material = material;

        return animal;
    }



    Vector3 FindNewPoint()
    {
        // Wander points come from the manager's random position.
        return parrentMannager.GetRandomPos();
    }



}
