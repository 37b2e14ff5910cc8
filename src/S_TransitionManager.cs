/*
 * Runs the game's scripted scene changes: each public method fires instant effects (sound, camera
 * impulse, rumble, white or black cover) and starts a coroutine that waits, swaps which scene
 * objects are active and tweens panels. Win panels and the ending panel all slide to winScreenIn
 * to appear and to winScreenUp to leave. Showing a panel (WonHug1, WonHug2) and dismissing it
 * (BossHugOver, AssistantHugOver) are separate calls. Dismissing after a hug stops an ambience
 * instance owned by S_WinManager and turns on the next dialogue object after 3 seconds. The static
 * instance lets other scripts reach this manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Cinemachine;
using FMODUnity;

public class S_TransitionManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and returned by GetInstance.
    /// </summary>
    public static S_TransitionManager instance;
    private void Awake()
    {
        // A second manager only logs a warning, and its Awake still overwrites instance, so the
        // last one to wake is the one other scripts reach.
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two TransitionManagers in the scene I can't handle that");
        }
        instance = this;
    }
    public static S_TransitionManager GetInstance()
    {
        return instance;
    }

    [Header("Backgrounds")]
    [SerializeField] private GameObject BGOne;
    [SerializeField] private GameObject BGTwo;
    [SerializeField] private GameObject BGThree;
    [SerializeField] private GameObject BGFour;
    /// <summary>
    /// Target world X for BGFour in WalkDownTheOffice; atASpecificSpeed is that tween's duration in
    /// seconds, not a speed.
    /// </summary>
    [SerializeField] private float tweeningDownTheHallway;
    [SerializeField] private float atASpecificSpeed;

    [Header("Characters")]
    [SerializeField] private GameObject boss;
    [SerializeField] private GameObject bossBackground;
    [SerializeField] private GameObject spike;

    [Header("Win Screen Boss")]
    [SerializeField] private GameObject bossWin;
    [SerializeField] private GameObject bossWinButton;
    [SerializeField] private GameObject bossWinButtonCover;

    [Header("Win Screen Assistant")]
    [SerializeField] private GameObject assistantWin;
    [SerializeField] private GameObject assistantWinButton;
    [SerializeField] private GameObject assistantWinButtonCover;

    [Header("Ending Screen")]
    [SerializeField] private GameObject endingScreen;
    [SerializeField] private GameObject endingScreenButton;
    [SerializeField] private GameObject endingScreenButtonCover;

    [Header("Win (and Ending) Screen Positions")]
    [SerializeField] private float tweenSpeed;
    [SerializeField] private Transform winScreenIn;
    [SerializeField] private Transform winScreenUp;

    [Header("Positions")]
    [SerializeField] private Transform cannonballOut;

    [Header("Effects")]
    [SerializeField] private GameObject smokeScreen;
    [SerializeField] private GameObject smokeR;
    [SerializeField] private GameObject smokeL;
    [SerializeField] private GameObject smokeRSprite;
    [SerializeField] private GameObject smokeLSprite;
    [SerializeField] private Transform smokeIN;
    [SerializeField] private Transform smokeOutR;
    [SerializeField] private Transform smokeOutL;
    [SerializeField] private GameObject whiteScreen;

    [Header("Shakes")]
    [SerializeField] private CinemachineImpulseSource source;
    [SerializeField] private float shakeStrengthCrash;

    [Header("Dialogue Instances to Activate")]
    [SerializeField] private GameObject dialogueIntro;
    [SerializeField] private GameObject dialoguePartOne;
    [SerializeField] private GameObject dialoguePartTwo;
    [SerializeField] private GameObject dialoguePartFour;
    [SerializeField] private GameObject dialogueSpike;

    [Header("Timings")]
    [SerializeField] private float whiteScreenTime;

    [Header("Rumble settings")]
    [SerializeField] private float rdLeft;
    [SerializeField] private float rdRight;
    [SerializeField] private float rdDuration;

    [Header("FMOD")]
    public EventReference SFXQuake;

    [Header("Boss Sounds")]
    public EventReference SFXBossCrash;
    public EventReference SFXBossBye;

    [Header("Camera")]
    public EventReference SFXCameraClick;
    #region Screen til intro
    /// <summary>
    /// The sound, impulse, rumble and white fade all start in the same frame, and the white screen
    /// reaches full opacity over 0.5 s to cover the swap Crash makes later.
    /// </summary>
    public void Transition1()
    {
        print("Boss crashes");

        RuntimeManager.PlayOneShot(SFXBossCrash);

        source.GenerateImpulse(shakeStrengthCrash);

        S_RumbleManager.instance.RumblePulse(rdLeft, rdRight, rdDuration);

        whiteScreen.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.InOutFlash);

        StartCoroutine(Crash(whiteScreenTime));
    }
    #endregion

    /// <summary>
    /// After the delay, replaces BGOne with BGTwo, shows the boss and smoke, switches the intro
    /// dialogue object to part one, then fades the white screen out over 2 s to reveal the new
    /// state.
    /// </summary>
    IEnumerator Crash(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);

        smokeScreen.SetActive(true);

        boss.SetActive(true);

        BGOne.SetActive(false);

        BGTwo.SetActive(true);

        dialogueIntro.SetActive(false);

        dialoguePartOne.SetActive(true);

        whiteScreen.GetComponent<SpriteRenderer>().DOFade(0, 2);
    }

    #region HugOver1 start from S_WinManager (dialogue p2)
    /// <summary>
    /// StartCoroutine runs Won1 up to its first wait at once, so the panel is activated in the same
    /// frame as the camera click.
    /// </summary>
    public void WonHug1()
    {
        StartCoroutine(Won1(1f));

        RuntimeManager.PlayOneShot(SFXCameraClick);
    }

    /// <summary>
    /// Timeline: panel active at 0 s, slides to winScreenIn from 1 to 2 s, button enabled at 3 s,
    /// cover fades out from 3.3 to 4.3 s.
    /// </summary>
    IEnumerator Won1(float Seconds)
    {
        bossWin.SetActive(true);

        yield return new WaitForSeconds(Seconds);

        bossWin.transform.DOMove(winScreenIn.position, 1).SetEase(Ease.InOutBack);

        yield return new WaitForSeconds(2f);

        bossWinButton.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        bossWinButtonCover.GetComponent<SpriteRenderer>().DOFade(0, 1);
    }
    #endregion
    #region HugOver1 over
    /// <summary>
    /// Both coroutines wait 3 s, so the panel is disabled and part two dialogue enabled together;
    /// if tweenSpeed exceeds 3, the panel vanishes before its slide ends.
    /// </summary>
    public void BossHugOver()
    {
        bossWin.transform.DOMove(winScreenUp.position, tweenSpeed).SetEase(Ease.InOutBack);

        // This instance is created in S_WinManager.Start and started in its h1p3; ALLOWFADEOUT
        // lets it fade rather than cut.
        S_WinManager.instance.SFXBossHugAMBInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);

        S_Approach.instance.BossReset();

        S_SceneChangers.instance.OpenBlackPanels();

        StartCoroutine(DeactivateBossWinScreen(3));

        StartCoroutine(StartPart2(3));
    }

    IEnumerator DeactivateBossWinScreen(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);

        bossWin.SetActive(false);
    }

    IEnumerator StartPart2(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);

        dialoguePartTwo.SetActive(true);
    }
    #endregion

    #region Boss bye bye (dialogue part 4)
    /// <summary>
    /// Same opening as Transition1 but with the quake sound and a fixed 0.5 s before Bye takes
    /// over.
    /// </summary>
    public void BossBye()
    {
        print("Boss cannonballs away");

        source.GenerateImpulse(shakeStrengthCrash);

        RuntimeManager.PlayOneShot(SFXQuake);

        S_RumbleManager.instance.RumblePulse(rdLeft, rdRight, rdDuration);

        whiteScreen.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.InOutFlash);

        StartCoroutine(Bye(0.5f));
    }

    /// <summary>
    /// With Seconds = 0.5: at 0.5 s the boss is swapped for bossBackground, the smoke halves meet
    /// at smokeIN and fade in while white fades out; at 1.0 s the smoke fades; at 1.5 s
    /// bossBackground flies to cannonballOut over 1 s; at 2.5 s it and the smoke screen are
    /// disabled.
    /// </summary>
    IEnumerator Bye(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);

        smokeScreen.SetActive(true);

        boss.SetActive(false);

        bossBackground.SetActive(true);

        RuntimeManager.PlayOneShot(SFXBossBye);

        smokeR.transform.DOMove(smokeIN.position, 0.1f);
        smokeL.transform.DOMove(smokeIN.position, 0.1f);
        smokeRSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
        smokeLSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
        whiteScreen.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);

        yield return new WaitForSeconds(Seconds);

        smokeRSprite.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
        smokeLSprite.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);

        yield return new WaitForSeconds(Seconds);

        bossBackground.transform.DOMove(cannonballOut.position, 1);

        yield return new WaitForSeconds(1f);

        smokeScreen.SetActive(false);

        bossBackground.SetActive(false);
    }
    #endregion

    #region HugOver2 start from S_WinManager (dialogue p4)
    /// <summary>
    /// Assistant counterpart of WonHug1, with the same timings.
    /// </summary>
    public void WonHug2()
    {
        StartCoroutine(Won2(1f));

        RuntimeManager.PlayOneShot(SFXCameraClick);
    }

    /// <summary>
    /// Timeline matches Won1: appears at 0 s, in place by 2 s, button at 3 s, cover gone by 4.3 s.
    /// </summary>
    IEnumerator Won2(float Seconds)
    {
        assistantWin.SetActive(true);

        yield return new WaitForSeconds(Seconds);

        assistantWin.transform.DOMove(winScreenIn.position, 1).SetEase(Ease.InOutBack);

        yield return new WaitForSeconds(2f);

        assistantWinButton.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        assistantWinButtonCover.GetComponent<SpriteRenderer>().DOFade(0, 1);
    }
    #endregion
    #region Assistant hug over
    /// <summary>
    /// Mirrors BossHugOver, stopping the Ced ambience, calling CedReset and enabling part four
    /// dialogue after 3 s.
    /// </summary>
    public void AssistantHugOver()
    {
        assistantWin.transform.DOMove(winScreenUp.position, tweenSpeed).SetEase(Ease.InOutBack);

        S_WinManager.instance.SFXCedHugAMBInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);

        S_Approach.instance.CedReset();

        S_SceneChangers.instance.OpenBlackPanels();

        StartCoroutine(DeactivateAssistantWinScreen(3));

        StartCoroutine(StartPart4(3));
    }

    IEnumerator DeactivateAssistantWinScreen(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);

        assistantWin.SetActive(false);
    }

    IEnumerator StartPart4(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);

        dialoguePartFour.SetActive(true);
    }
    #endregion

    #region Exits office and goes somewhere spooky
    public void ExitTheOffice()
    {
        StartCoroutine(ActivatingTheShitZone(1.2f));
    }

    /// <summary>
    /// The black panels close first, and the 1.2 s wait from ExitTheOffice lets BGThree be replaced
    /// by BGFour behind them; InTheOffice later reopens the panels.
    /// </summary>
    IEnumerator ActivatingTheShitZone(float Seconds)
    {
        S_SceneChangers.instance.CloseBlackPanels();

        yield return new WaitForSeconds(Seconds);

        BGFour.SetActive(true);

        BGThree.SetActive(false);
    }

    public void InTheOffice()
    {
        S_SceneChangers.instance.OpenBlackPanels();
    }

    #endregion
    public void WalkDownTheOffice()
    {
        print("Yes, Tweening");
        // DOMoveX sets an absolute world X, so calling this again after the tween ends does not
        // move BGFour further.
        BGFour.transform.DOMoveX(tweeningDownTheHallway, atASpecificSpeed).SetEase(Ease.InOutSine);
    }
    #region The Ending
    /// <summary>
    /// Same close-then-wait pattern as ExitTheOffice, so the ending panel appears behind closed
    /// panels.
    /// </summary>
    public void StartEnding()
    {
        S_SceneChangers.instance.CloseBlackPanels();

        StartCoroutine(EndingScreen(1.2f));
    }

    /// <summary>
    /// With Seconds = 1.2: panel active and sliding in from 1.2 to 2.2 s, button at 3.2 s, cover
    /// fades from 3.5 to 4.5 s.
    /// </summary>
    public IEnumerator EndingScreen(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);

        endingScreen.SetActive(true);

        endingScreen.transform.DOMove(winScreenIn.position, 1).SetEase(Ease.InOutBack);

        yield return new WaitForSeconds(2f);

        endingScreenButton.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        endingScreenButtonCover.GetComponent<SpriteRenderer>().DOFade(0, 1);
    }
    #endregion

    #region Secret End Section
    public void StartSecretLevel()
    {
        StartCoroutine(GoGoSpike(0.5F));
    }

    /// <summary>
    /// Spike appears at once; after Seconds the ending panel leaves over a fixed 0.4 s, not
    /// tweenSpeed, and the spike dialogue is enabled in the same frame.
    /// </summary>
    public IEnumerator GoGoSpike(float Seconds)
    {
        spike.SetActive(true);

        yield return new WaitForSeconds(Seconds);

        endingScreen.transform.DOMove(winScreenUp.position, 0.4f);

        dialogueSpike.SetActive(true);
    }
    #endregion
}
