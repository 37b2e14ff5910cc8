/*
 * Checks every frame for hug stages to finish: a stage counts as done when its flag on
 * S_InkExternalFunctions is set and the public heldRight/heldLeft flags are true. It then runs
 * that stage's coroutine, which clears the flag, pauses S_Hands, moves goals or hands and enables
 * the next dialogue. coroutineStarted lets only one stage coroutine run at a time. Start also
 * creates the two FMOD ambience instances that h1p3 and h2 start and S_TransitionManager stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FMODUnity;
using FMOD.Studio;

public class S_WinManager : MonoBehaviour
{
    public static S_WinManager instance;
    /// <summary>
    /// Written by other scripts; most stage coroutines reset both held flags at their end, and
    /// hugComplete is true while a stage coroutine runs.
    /// </summary>
    public bool heldRight, heldLeft, hugComplete;

    [Header("HUG UI")]
    [SerializeField] private GameObject entireHugUI;
    [SerializeField] private GameObject goals;
    [SerializeField] private GameObject goalR;
    [SerializeField] private GameObject goalL;
    [SerializeField] private GameObject goalRSprite;
    [SerializeField] private GameObject goalLSprite;

    [Header("HUG UI Positions")]
    [SerializeField] private Transform HugUiIn;
    [SerializeField] private Transform HugUiOut;
    [SerializeField] private float uiTweenSpeed;

    [Header("Goal Positions for Level 1")]
    [SerializeField] private Transform h1GoalRTop;
    [SerializeField] private Transform h1GoalLTop;
    [SerializeField] private Transform h1GoalRBottom;
    [SerializeField] private Transform h1GoalLBottom;

    [Header("The Hands and their positions")]
    [SerializeField] private Transform rightHand;
    [SerializeField] private Transform leftHand;
    [SerializeField] private Transform rightHandPosDown;
    [SerializeField] private Transform leftHandPosDown;

    [Header("Dialogue To Activate")]
    [SerializeField] private GameObject part1_h1p1;
    [SerializeField] private GameObject part1_h1p2;
    [SerializeField] private GameObject part1_h1p3;
    [SerializeField] private GameObject part3_h2p3;
    [SerializeField] private GameObject part5_tutorial;
    [SerializeField] private GameObject part5_continue;

    [Header("Characters")]
    [SerializeField] private GameObject bossSprite;
    [SerializeField] private GameObject bossTweener;
    private Animator bossAnimator;

    [Header("Triggers etc")]
    [SerializeField] private GameObject bossOuch;


    [Header("FMOD")]
    public EventReference SFXSlap;

    [Header("BossHugAMB")]
    public EventReference SFXBossHugAMB;
    /// <summary>
    /// Created once in Start, started in h1p3, stopped by S_TransitionManager.BossHugOver; the Ced
    /// instance follows the same path via h2 and AssistantHugOver.
    /// </summary>
    public EventInstance SFXBossHugAMBInstance;

    [Header("CedHugAMB")]
    public EventReference SFXCedHugAMB;
    public EventInstance SFXCedHugAMBInstance;

    [Header("Spike")]
    public EventReference SFXlaugh;

    /// <summary>
    /// Set at the start of each stage coroutine and cleared at its end; h3p3 sets it and never
    /// clears it.
    /// </summary>
    private bool coroutineStarted;

    /// <summary>
    /// Unlike S_TransitionManager, a duplicate returns before assigning, so the first manager to
    /// wake stays the instance.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two WinManagers in the scene I can't handle that");

            return;
        }
        instance = this;
    }
    public static S_WinManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// bossSprite needs an Animator; CreateInstance only prepares the ambience events, and playback
    /// waits for start() in h1p3 and h2.
    /// </summary>
    private void Start()
    {
        bossAnimator = bossSprite.GetComponent<Animator>();

        SFXBossHugAMBInstance = RuntimeManager.CreateInstance(SFXBossHugAMB);
        SFXCedHugAMBInstance = RuntimeManager.CreateInstance(SFXCedHugAMB);
    }
    /// <summary>
    /// StartCoroutine runs a coroutine up to its first yield at once, so the Ink flag is cleared in
    /// the same frame and each branch fires once per time it is set. If two flags are met in one
    /// frame, the first branch sets coroutineStarted and later ones wait, their flags still set.
    /// </summary>
    void Update()
    {
        #region Hug Win Part 1
        // Only this stage needs the right hand alone; every other stage needs both.
        if (S_InkExternalFunctions.GetInstance().hug1part1 && heldRight == true)
        {
            print("pat on the shoulder big guy");

            if (!coroutineStarted)
            {
                StartCoroutine(h1p1());
            }
        }
        if (S_InkExternalFunctions.GetInstance().hug1part2 && heldRight == true && heldLeft == true)
        {
            print("You Went For The top");

            if (!coroutineStarted)
            {
                StartCoroutine(h1p2());
            }
        }
        if (S_InkExternalFunctions.GetInstance().hug1part3 && heldRight == true && heldLeft == true)
        {
            print("pat on the shoulder big guy");

            if (!coroutineStarted)
            {
                StartCoroutine(h1p3());
            }
        }
        #endregion

        #region Hug Part 2 Win
        if (S_InkExternalFunctions.GetInstance().hug2 && heldRight == true && heldLeft == true)
        {
            print("hug2 complete");

            if (!coroutineStarted)
            {
                StartCoroutine(h2());
            }
        }
        #endregion

        #region Hug Part 3 Win
        if (S_InkExternalFunctions.GetInstance().hug3part1 && heldRight == true && heldLeft == true)
        {
            print("hug 3 Part 1 complete");

            if (!coroutineStarted)
            {
                StartCoroutine(h3p1());
            }
        }
        if (S_InkExternalFunctions.GetInstance().hug3part2 && heldRight == true && heldLeft == true)
        {
            print("hug 3 Part 2 complete");

            if (!coroutineStarted)
            {
                StartCoroutine(h3p2());
            }
        }
        if (S_InkExternalFunctions.GetInstance().hug3part3 && heldRight == true && heldLeft == true)
        {
            print("hug 3 Part 3 complete");

            if (!coroutineStarted)
            {
                StartCoroutine(h3p3());
            }
        }
        #endregion
    }

    #region Hug Win Part 1
    /// <summary>
    /// After 1 s the hands lower over 0.5 s and both goals head to the top positions over 1 s, with
    /// only goalR hidden; after another second the next dialogue appears and the held flags reset.
    /// </summary>
    IEnumerator h1p1()
    {
        coroutineStarted = true;
        S_InkExternalFunctions.GetInstance().hug1part1 = false;
        hugComplete = true;
        yield return new WaitForSeconds(1);

        rightHand.DOMove(rightHandPosDown.position, 0.5f).SetEase(Ease.InOutCirc);

        leftHand.DOMove(leftHandPosDown.position, 0.5f).SetEase(Ease.InOutCirc);

        goalR.SetActive(false);

        goalR.transform.DOMove(h1GoalRTop.position, 1);
        goalL.transform.DOMove(h1GoalLTop.position, 1);

        S_Hands.instance.pauseHandMovement = true;

        yield return new WaitForSeconds(1);

        part1_h1p1.SetActive(true);

        heldRight = false;
        heldLeft = false;
        hugComplete = false;

        coroutineStarted = false;
    }
    #endregion

    #region Hug Win Part 2
    /// <summary>
    /// Timeline: slap, the "bUp" state and a 0.1 s Y-only shake at 0 s with bossOuch shown; hands
    /// paused at 0.5 s; goals hidden and sent to the bottom positions and bossOuch hidden at 1.5 s;
    /// dialogue at 2.5 s.
    /// </summary>
    IEnumerator h1p2()
    {
        coroutineStarted = true;
        S_InkExternalFunctions.GetInstance().hug1part2 = false;
        hugComplete = true;
        RuntimeManager.PlayOneShot(SFXSlap);

        bossAnimator.Play("bUp");
        bossTweener.transform.DOShakePosition(0.1f, new Vector3(0, 1, 0), 10, 50, false);

        bossOuch.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        S_Hands.instance.pauseHandMovement = true;

        yield return new WaitForSeconds(1);

        goalR.SetActive(false);
        goalL.SetActive(false);

        goalR.transform.DOMove(h1GoalRBottom.position, 1);
        goalL.transform.DOMove(h1GoalLBottom.position, 1);

        bossOuch.SetActive(false);

        yield return new WaitForSeconds(1);

        part1_h1p2.SetActive(true);

        heldRight = false;
        heldLeft = false;
        hugComplete = false;

        coroutineStarted = false;
    }

    #endregion

    #region Hug Part 1 Win 
    /// <summary>
    /// ComeHereMeBoiBoss runs at once; at 1 s goals hide, black panels close and the boss ambience
    /// starts; at 3 s the next dialogue appears and the whole hug UI slides out to HugUiOut.
    /// </summary>
    IEnumerator h1p3()
    {
        coroutineStarted = true;
        S_InkExternalFunctions.GetInstance().hug1part3 = false;
        hugComplete = true;

        S_Approach.instance.ComeHereMeBoiBoss();

        yield return new WaitForSeconds(1f);

        goalR.SetActive(false);
        goalL.SetActive(false);

        print("Boss level done");

        S_SceneChangers.instance.CloseBlackPanels();

        SFXBossHugAMBInstance.start();

        yield return new WaitForSeconds(2f);

        part1_h1p3.SetActive(true);

        entireHugUI.transform.DOMove(HugUiOut.position, uiTweenSpeed).SetEase(Ease.InBack);

        S_Hands.instance.pauseHandMovement = true;

        heldRight = false;
        heldLeft = false;
        hugComplete = false;

        coroutineStarted = false;
    }
    #endregion

    #region Hug Part 2 Win
    /// <summary>
    /// Same shape as h1p3 for the assistant, but with a 2 s first wait, so the dialogue appears at
    /// 4 s.
    /// </summary>
    IEnumerator h2()
    {
        coroutineStarted = true;
        S_InkExternalFunctions.GetInstance().hug2 = false;
        hugComplete = true;

        S_Approach.instance.ComeHereCed();

        yield return new WaitForSeconds(2f);

        goalR.SetActive(false);
        goalL.SetActive(false);

        print("Assistant Level done");

        S_SceneChangers.instance.CloseBlackPanels();

        SFXCedHugAMBInstance.start();

        yield return new WaitForSeconds(2f);

        part3_h2p3.SetActive(true);

        entireHugUI.transform.DOMove(HugUiOut.position, uiTweenSpeed).SetEase(Ease.InBack);

        S_Hands.instance.pauseHandMovement = true;

        heldRight = false;
        heldLeft = false;
        hugComplete = false;

        coroutineStarted = false;
    }
    #endregion

    #region Hug Win Part 3
    /// <summary>
    /// Spikes are removed and hands paused at once; at 1 s goals hide and the hands move over 0.5 s
    /// to fixed world points mirrored about x = 0; at 1.5 s the tutorial dialogue appears.
    /// </summary>
    IEnumerator h3p1()
    {
        coroutineStarted = true;
        S_InkExternalFunctions.GetInstance().hug3part1 = false;
        hugComplete = true;

        S_MinigameManager.instance.RemoveSpikes1();

        S_Hands.instance.pauseHandMovement = true;

        yield return new WaitForSeconds(1);

        goalR.SetActive(false);
        goalL.SetActive(false);

        rightHand.DOMove(new Vector3(3.69f, -4f, 0), 0.5f).SetEase(Ease.InOutCirc);

        leftHand.DOMove(new Vector3(-3.69f, -4f, 0), 0.5f).SetEase(Ease.InOutCirc);

        yield return new WaitForSeconds(0.5f);

        part5_tutorial.SetActive(true);

        heldRight = false;
        heldLeft = false;
        hugComplete = false;

        coroutineStarted = false;
    }

    /// <summary>
    /// Identical to h3p1 except it calls RemoveSpikes2 and enables part5_continue.
    /// </summary>
    IEnumerator h3p2()
    {
        coroutineStarted = true;
        S_InkExternalFunctions.GetInstance().hug3part2 = false;
        hugComplete = true;

        S_MinigameManager.instance.RemoveSpikes2();

        S_Hands.instance.pauseHandMovement = true;

        yield return new WaitForSeconds(1);

        goalR.SetActive(false);
        goalL.SetActive(false);

        rightHand.DOMove(new Vector3(3.69f, -4f, 0), 0.5f).SetEase(Ease.InOutCirc);

        leftHand.DOMove(new Vector3(-3.69f, -4f, 0), 0.5f).SetEase(Ease.InOutCirc);

        yield return new WaitForSeconds(0.5f);

        part5_continue.SetActive(true);

        heldRight = false;
        heldLeft = false;
        hugComplete = false;

        coroutineStarted = false;
    }

    /// <summary>
    /// Ends right after the laugh and SpikeApproach, leaving coroutineStarted and hugComplete true
    /// and the held flags untouched, so Update starts no further stage coroutine after this.
    /// </summary>
    IEnumerator h3p3()
    {
        coroutineStarted = true;
        S_InkExternalFunctions.GetInstance().hug3part3 = false;
        hugComplete = true;

        RuntimeManager.PlayOneShot(SFXlaugh);

        S_Approach.instance.SpikeApproach();

        yield break;
    }
    #endregion
}
