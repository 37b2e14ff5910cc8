/*
 * Runs a scripted sequence of hand-controlled scenes: a minigame of clearing a desk, a
 * table-dragging hug, a scene with flying items, and a spike stage. Each frame, Update compares
 * public counters and the hugUIState integer against fixed thresholds, then activates dialogue
 * objects, pauses the hands through S_Hands.instance, and starts DOTween animations, FMOD
 * one-shots and timed coroutines. Public methods such as Minigame1Enter, LeaveMinigame1,
 * GoodbyeTable, CoverCed, FreeingCed and the spike methods are the entry points that advance the
 * sequence. hugUIState picks one of four layouts, and a per-state flag makes each layout method
 * run only once per entry. This class only reads the counters; it never writes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Cinemachine;
using FMODUnity;

public class S_MinigameManager : MonoBehaviour
{
    /// <summary>
    /// Singleton slot filled in Awake and returned by GetInstance. If a second manager wakes up,
    /// the first keeps the slot and the second only logs a warning.
    /// </summary>
    public static S_MinigameManager instance;

    [Header("Backgrounds")]
    [SerializeField] private GameObject theBox;
    [SerializeField] private GameObject bG2;
    [SerializeField] private GameObject minigameBG;

    /// <summary>
    /// Target Y positions for the tweens in LeaveMinigame1, ReadyForHug2 and ByeByeTable; the
    /// object being moved decides whether each one goes up or down.
    /// </summary>
    [Header("Background / Table Tweens for After MG 1")]
    [SerializeField] private float mgBGTweenDownForHole;
    [SerializeField] private float mgBGTweenToCenter;
    [SerializeField] private float tableTweenDownPosOut;
    [SerializeField] private float fakeTableIn;
    [SerializeField] private float fakeTableCeiling;



    [Header("Minigame1 and Stuff")]
    [SerializeField] private GameObject minigame1;
    [SerializeField] private GameObject openBoxSpriteFront;
    [SerializeField] private GameObject openBoxSpriteBack;
    [SerializeField] private GameObject closedBoxSprite;
    [SerializeField] private GameObject officeUtensils;
    [SerializeField] private GameObject minigameTable;
    [SerializeField] private GameObject respawnCollider;
    [SerializeField] private GameObject fakeTable;
    [SerializeField] private GameObject fakeTableCollider;
    [SerializeField] private GameObject fakeTableSprite;
    [SerializeField] private GameObject fakeTableTriggers;
    /// <summary>
    /// Hug2DragLayout tweens the fake table sprite to this tint.
    /// </summary>
    [SerializeField] private Color draggyColor;

    [Header("Hug 2 Stuff")]
    [SerializeField] private GameObject ceilingTentacles;
    [SerializeField] private GameObject assistantSprite;
    [SerializeField] private GameObject assistantTweener;
    /// <summary>
    /// Cached in Start from assistantSprite. CoverCed and TweenInCedItems use it to play the
    /// "aExplode" and "aLost" states.
    /// </summary>
    private Animator assistantAnimator;
    [SerializeField] private GameObject whiteScreen;
    [SerializeField] private GameObject cedItemCounter;
    [SerializeField] private GameObject allCedItems;

    [Header("Dialogues Minigame1")]
    [SerializeField] private GameObject mg1Dialogue1;
    [SerializeField] private GameObject mg1Dialogue2;
    [SerializeField] private GameObject mg1Dialogue3;
    [SerializeField] private GameObject mg1Dialogue5;
    [SerializeField] private GameObject mg1DialogueS1;
    [SerializeField] private GameObject mg1DialogueS2;
    [SerializeField] private GameObject mg1DialogueFinal;

    [Header("Dialogue Hug2")]
    [SerializeField] private GameObject hug2_1_Dialogue;
    [SerializeField] private GameObject hug2_2_Dialogue;
    [SerializeField] private GameObject part5Fail1;
    [SerializeField] private GameObject part5Fail2;

    [Header("Cinemachine Camera Shakes")]
    [SerializeField] private CinemachineImpulseSource source; 



    [Header("The Transforms of the Hands Themselves")]
    [SerializeField] public Transform rightHand;
    [SerializeField] public Transform leftHand;

    [Header("Hand sprites")]
    [SerializeField] private SpriteRenderer rightHandSprite;
    [SerializeField] private SpriteRenderer leftHandSprite;

    [Header("Their respective start positions")]
    [SerializeField] private Transform rightHandStartPos;
    [SerializeField] private Transform leftHandStartPos;

    /// <summary>
    /// Four marker transforms per hand. Every layout method except Hug2DragLayout sets them in
    /// local space; Hug2DragLayout sets them in world space.
    /// </summary>
    [Header("Right Zone of Movement")]
    [SerializeField] private Transform rzoneXmin;
    [SerializeField] private Transform rzoneXmax;
    [SerializeField] private Transform rzoneYmin;
    [SerializeField] private Transform rzoneYmax;

    [Header("Left Zone of Movement")]
    [SerializeField] private Transform lzoneXmin;
    [SerializeField] private Transform lzoneXmax;
    [SerializeField] private Transform lzoneYmin;
    [SerializeField] private Transform lzoneYmax;

    [Header("Hug UI Layout Visuals")]
    [SerializeField] private GameObject normalHugLayoutVisual;
    [SerializeField] private GameObject minigame1LayoutVisual;
    [SerializeField] private GameObject specialHugLayoutVisual;

    [Header("Loading Screen Times")]
    [SerializeField] private float loadingScreenTime;

    [Header("The Entire Hug UI again")]
    [SerializeField] private GameObject entireHugUI;

    [Header("HUG UI Positions")]
    [SerializeField] private Transform HugUiIn;
    [SerializeField] private Transform HugUiOut;
    [SerializeField] private float uiTweenSpeed;

    [Header("UI States")]
    [SerializeField] public int hugUIState;

    /// <summary>
    /// A true flag means its layout has already been applied. Each layout method sets its own flag
    /// through Update and clears the other three, so the next state change applies a layout again.
    /// </summary>
    [SerializeField] public bool state0Active;
    [SerializeField] public bool state1Active;
    [SerializeField] public bool state2Active;
    [SerializeField] public bool state3Active;

    /// <summary>
    /// Scratch arrays that are overwritten on each use: by the box opening in Update, by
    /// Hug2DragLayout and by FreedCed.
    /// </summary>
    [HideInInspector] public Component[] colliders;
    [HideInInspector] public Component[] spriteRenderers;

    [Header("Counted Items that Fell in Minigame1")]
    [SerializeField] public int fallCount;
    [SerializeField] public int utensilsOnTableCount;
    [SerializeField] public int respawnCount;

    [Header("Ced Items")]
    [SerializeField] public GameObject[] cedItems;

    [Header("Ced Items you got rid of")]
    [SerializeField] public int cedItemCount;

    [Header("Final Hug Objects and Ints")]
    [SerializeField] private GameObject tweenRight;
    [SerializeField] private GameObject tweenLeft;
    [SerializeField] private GameObject tweenIn;
    [SerializeField] private GameObject spikeLevel;

    [SerializeField] private GameObject firstSpikes;
    [SerializeField] private GameObject firstSpikesTweenR;
    [SerializeField] private GameObject firstSpikesTweenL;
    [SerializeField] private SpriteRenderer[] firstSpikesSprites;
    [SerializeField] private GameObject secondSpikes;
    [SerializeField] private GameObject secondSpikesTweenR;
    [SerializeField] private GameObject secondSpikesTweenL;
    [SerializeField] private SpriteRenderer[] secondSpikesSprites;
    [SerializeField] private GameObject thirdSpikes;
    [SerializeField] private GameObject thirdSpikesTweenR;
    [SerializeField] private GameObject thirdSpikesTweenL;
    [SerializeField] private SpriteRenderer[] thirdSpikesSprites;
    /// <summary>
    /// Update compares this against 12 and 25 during the pre-final stage to show the two fail
    /// dialogues.
    /// </summary>
    [SerializeField] public int gotSpiked;

    /// <summary>
    /// Handle of the Minigame1Load coroutine started by Minigame1Enter.
    /// </summary>
    private Coroutine cor;

    [Header("FMOD")]
    public EventReference SFXQuake;
    public EventReference SFXBoxOpens;
    public EventReference SFXByeByeTable;
    public EventReference SFXCedExplode;
    public EventReference SFXCedItemsTweenIn;

    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two MinigameManagers in the scene I can't handle that");
            return;
        }
        instance = this;
    }

    public static S_MinigameManager GetInstance()
    {
        return instance;
    }

    // Start is called before the first frame update
    private void Start()
    {
        // assistantSprite must carry an Animator, or the Play calls in CoverCed and
        // TweenInCedItems fail.
        assistantAnimator = assistantSprite.GetComponent<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
        // The four state blocks run in order 0 to 3, and each fires only when hugUIState matches
        // and its flag is false. For example, after hugUIState becomes 2, Hug2DragLayout runs once
        // and sets state2Active. Later frames skip it until another layout clears that flag.
        if (!state0Active)
        {
            if(hugUIState == 0)
            {
                state0Active = true;
                Debug.Log("Normal hug Layout");
                NormalHugLayout();
            }
        }

        if (!state1Active)
        {
            if (hugUIState == 1)
            {
                state1Active = true;
                Debug.Log("Minigame 1 Layout");
                Mg1Layout();
            }
        }

        if (!state2Active)
        {
            if (hugUIState == 2)
            {
                state2Active = true;
                Debug.Log("Hug 2 Drag Layout");
                Hug2DragLayout();
            }
        }

        if (!state3Active)
        {
            if (hugUIState == 3)
            {
                state3Active = true;
                Debug.Log("Extra Hug Layout");
                ExtraHug1();
            }
        }

        // The minigame-1 checks run only while minigame1 is active. Each is also guarded by its
        // dialogue being inactive, so a dialogue that closes while its count still holds is
        // reopened on the next frame.
        if(minigame1.activeInHierarchy)
        {
            // Two items fallen: show the second dialogue and freeze the hands until the dialogue
            // lets them move again.
            if(fallCount == 2 && mg1Dialogue2.activeInHierarchy == false)
            {
                Debug.Log("Continue to next dialogue");
                mg1Dialogue2.SetActive(true);
                S_Hands.instance.pauseHandMovement = true;
            }
            // Five items fallen means the desk is clear. The closed box fades out and is hidden,
            // the open front and back fade in with a scale punch, and every utensil sprite fades
            // in with its PolygonCollider2D enabled so it can be grabbed.
            if(fallCount == 5 && mg1Dialogue3.activeInHierarchy == false)
            {
                Debug.Log("The Desk is clean, continue");
                mg1Dialogue3.SetActive(true);
                S_Hands.instance.pauseHandMovement = true;
                openBoxSpriteFront.GetComponent<SpriteRenderer>().DOFade(1, 0.1f);
                openBoxSpriteBack.GetComponent<SpriteRenderer>().DOFade(1, 0.1f);
                closedBoxSprite.GetComponent<SpriteRenderer>().DOFade(0, 0.1f);
                RuntimeManager.PlayOneShot(SFXBoxOpens);
                openBoxSpriteFront.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.4f, 0, 0f);
                openBoxSpriteBack.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.4f, 0, 0f);
                closedBoxSprite.SetActive(false);
                spriteRenderers = officeUtensils.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sprite in spriteRenderers)
                {
                    sprite.DOFade(1, 0.2f);
                    sprite.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.3f, 0, 0f);
                }
                colliders = officeUtensils.GetComponentsInChildren<PolygonCollider2D>();
                foreach (PolygonCollider2D collider in colliders)
                {
                    collider.enabled = true;
                }
            }
            // Side dialogues for the first and fifth respawn. Unlike the other dialogues, these do
            // not pause the hands.
            if(respawnCount == 1 && mg1DialogueS1.activeInHierarchy == false)
            {
                mg1DialogueS1.SetActive(true);
            }
            if(respawnCount == 5 && mg1DialogueS2.activeInHierarchy == false)
            {
                mg1DialogueS2.SetActive(true);
            }
            // Once five utensils are on the table, the respawn collider is switched off on every
            // frame the count holds. The final dialogue and the fake-table triggers still wait
            // until neither hand is closed, so the player must let go of everything first.
            if(utensilsOnTableCount == 5 && mg1DialogueFinal.activeInHierarchy == false)
            {
                Debug.Log("All office objects are on the table");
                respawnCollider.SetActive(false);
                if(!S_Hands.instance.rClosed && !S_Hands.instance.lClosed)
                {
                    mg1DialogueFinal.SetActive(true);
                    S_Hands.instance.pauseHandMovement = true;
                    fakeTableTriggers.SetActive(true);
                }
            }
        }

        // This check runs outside the minigame-1 block. Six removed items open the closing
        // dialogue and schedule FreedCed four seconds later.
        if (cedItemCount == 6 && !hug2_2_Dialogue.activeInHierarchy)
        {
            hug2_2_Dialogue.SetActive(true);
            StartCoroutine(FreedCed(4f));
        }

        // Both fail checks use strict greater-than. At gotSpiked 13 only part5Fail1 opens; at 26,
        // part5Fail2 opens too, and part5Fail1 reopens if it was closed.
        if (S_InkExternalFunctions.GetInstance().preFinalStage)
        {
            if(gotSpiked > 12 && !part5Fail1.activeInHierarchy)
            {
                part5Fail1.SetActive(true);
                S_Hands.instance.pauseHandMovement = true;
            }
            if(gotSpiked > 25 && !part5Fail2.activeInHierarchy)
            {
                part5Fail2.SetActive(true);
                S_Hands.instance.pauseHandMovement = true;
            }
        }
    }

    /// <summary>
    /// The first touch opens dialogue 5 and pauses the hands. Further touches only log while that
    /// dialogue is still active.
    /// </summary>
    public void touchedHorsePic()
    {
        //most arcane code i wrote yet
        if (mg1Dialogue5.activeInHierarchy == false)
        {
            Debug.Log("Who's horse is that? Mine.");
            mg1Dialogue5.SetActive(true);
            S_Hands.instance.pauseHandMovement = true;
        }
        else
        {
            Debug.Log("We already talked about the horse");
        }
    }

    /// <summary>
    /// Setting hugUIState to 1 makes the next Update apply Mg1Layout, provided state1Active is
    /// false. The black panels close while the minigame loads behind them.
    /// </summary>
    public void Minigame1Enter()
    {
        Debug.Log("uuuh yeah, start Minigame one please");
        hugUIState = 1;
        S_SceneChangers.instance.CloseBlackPanels();
        cor = StartCoroutine(Minigame1Load(loadingScreenTime));
    }

    /// <summary>
    /// Three equal waits. With loadingScreenTime 1, the scenes swap at 1 s behind the closed
    /// panels, the panels open at 2 s, and the first dialogue appears at 3 s.
    /// </summary>
    IEnumerator Minigame1Load(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        minigame1.SetActive(true);
        minigameBG.SetActive(true);
        //these will be reactivated once you beat the minigame
        theBox.SetActive(false);
        bG2.SetActive(false);
        yield return new WaitForSeconds(Seconds);
        S_SceneChangers.instance.OpenBlackPanels();
        yield return new WaitForSeconds(Seconds);
        mg1Dialogue1.SetActive(true);
    }


    //Killing the room for the superbox
    public void LeaveMinigame1()
    {
        // Both tweens last 1 s, and the deactivation waits 1.5 s so they finish before minigame1
        // is hidden.
        minigameBG.transform.DOMoveY(mgBGTweenDownForHole, 1).SetEase(Ease.InOutCirc);
        minigameTable.transform.DOMoveY(tableTweenDownPosOut, 1).SetEase(Ease.InOutCirc);
        StartCoroutine(DeactivateMinigame1(1.5f));
    }

    /// <summary>
    /// The fake table takes the real one's place, but its collider stays off until Hug2DragLayout
    /// enables it.
    /// </summary>
    IEnumerator DeactivateMinigame1(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        minigame1.SetActive(false);
        fakeTable.SetActive(true);
        fakeTableCollider.SetActive(false);
    }

    /// <summary>
    /// state0Active may still be true from an earlier normal layout. Clearing it before setting
    /// hugUIState to 0 makes Update run NormalHugLayout again.
    /// </summary>
    public void ReadyForHug2()
    {
        minigameBG.transform.DOMoveY(mgBGTweenToCenter, 1).SetEase(Ease.InOutCirc);
        fakeTable.transform.DOMoveY(fakeTableIn, 1).SetEase(Ease.InOutCirc);
        state0Active = false;
        hugUIState = 0;
    }

    public void AssistantHelps()
    {
        // The table can no longer be dragged while the assistant dialogue plays and the tentacles
        // appear.
        fakeTableCollider.SetActive(false);

        hug2_1_Dialogue.SetActive(true);
        ceilingTentacles.SetActive(true);
    }

    /// <summary>
    /// The triggers are turned off first so they cannot fire again. The 1.1 s delay lets the 1 s
    /// tentacle drop finish before the lift begins.
    /// </summary>
    public void GoodbyeTable()
    {
        fakeTableTriggers.SetActive(false);
        RuntimeManager.PlayOneShot(SFXByeByeTable);
        ceilingTentacles.transform.DOMoveY(9.5f, 1f).SetEase(Ease.InOutCirc);
        entireHugUI.transform.DOMove(HugUiOut.position, uiTweenSpeed).SetEase(Ease.InOutCirc);
        S_Hands.instance.pauseHandMovement = true;
        StartCoroutine(ByeByeTable(1.1f));
    }

    /// <summary>
    /// The tentacles and table rise together with a shake and a controller rumble. The objects are
    /// deactivated 5 s later, well after the 1.1 s tween ends.
    /// </summary>
    IEnumerator ByeByeTable(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        ceilingTentacles.transform.DOMoveY(24, 1).SetEase(Ease.InOutCirc);
        fakeTable.transform.DOMoveY(fakeTableCeiling, 1.1f).SetEase(Ease.InOutCirc);
        source.GenerateImpulse(0.4f);
        S_RumbleManager.instance.RumblePulse(1f, 1f, 2f);
        yield return new WaitForSeconds(5f);
        fakeTable.SetActive(false);
        ceilingTentacles.SetActive(false);
    }

    public void CoverCed()
    {
        allCedItems.SetActive(true);
        assistantAnimator.Play("aExplode");
        RuntimeManager.PlayOneShot(SFXCedExplode);
        // This stops every running DOTween tween. Only the shake and the white flash started after
        // it survive.
        DOTween.KillAll();
        source.GenerateImpulse(0.4f);
        S_RumbleManager.instance.RumblePulse(1f, 1f, 3f);
        assistantTweener.transform.DOShakePosition(0.5f, 2f, 20, 50, false, true);
        // The white flash yoyos with no end. The id 2 lets TweenInCedItems stop it with
        // DOTween.Kill(2).
        whiteScreen.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetEase(Ease.InOutFlash).SetLoops(-1, LoopType.Yoyo).SetId(2);

        StartCoroutine(TweenInCedItems(0.4f));
    }

    /// <summary>
    /// Each item tweens in with a sound, followed by a pause of Seconds. For example, six items at
    /// 0.4 s keep the flash running for 2.4 s before the quake, the "aLost" animation and the
    /// fade-out.
    /// </summary>
    public IEnumerator TweenInCedItems(float Seconds)
    {
        foreach(GameObject item in cedItems)
        {
            item.GetComponent<S_Dragable>().TweenIn();
            RuntimeManager.PlayOneShot(SFXCedItemsTweenIn);
            yield return new WaitForSeconds(Seconds);
        }

        // This kills only the flash loop by its id, then fades the white screen back to
        // transparent.
        DOTween.Kill(2);
        source.GenerateImpulse(0.4f);
        RuntimeManager.PlayOneShot(SFXQuake);
        S_RumbleManager.instance.RumblePulse(1f, 1f, 1f);
        assistantAnimator.Play("aLost");
        whiteScreen.GetComponent<SpriteRenderer>().DOFade(0, 0.2f);
    }

    public void FreeingCed()
    {
        // With state1Active cleared, the next Update reapplies Mg1Layout: full-screen zones and
        // hands centred. Both hand speeds are then set to 10 and the hands are unpaused.
        hugUIState = 1;
        state1Active = false;
        S_Hands.instance.pauseHandMovement = false;
        S_Hands.instance.speedR = 10;
        S_Hands.instance.speedL = 10;
        entireHugUI.transform.DOMove(HugUiIn.position, uiTweenSpeed).SetEase(Ease.InOutCirc);
        cedItemCounter.SetActive(true);
    }

    /// <summary>
    /// Started by Update once cedItemCount reaches 6. It slides the UI out, then after 2 s more
    /// returns to the normal layout with the hands paused.
    /// </summary>
    private IEnumerator FreedCed(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);
        entireHugUI.transform.DOMove(HugUiOut.position, uiTweenSpeed).SetEase(Ease.InOutCirc);
        yield return new WaitForSeconds(2f);
        S_Hands.instance.pauseHandMovement = true;
        hugUIState = 0;
        state0Active = false;
        allCedItems.SetActive(false);
        // Brings the normal layout sprites back to 0.59 alpha, undoing the fade to 0 in
        // Hug2DragLayout.
        spriteRenderers = normalHugLayoutVisual.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sprite in spriteRenderers)
        {
            sprite.DOFade(0.59f, 1);
        }
    }

    /// <summary>
    /// The right and left halves slide to tweenRight and tweenLeft and fade out over 0.3 s. The
    /// first set stays active until FinalHugStage2 turns it off.
    /// </summary>
    public void RemoveSpikes1()
    {
        firstSpikesTweenR.transform.DOMove(tweenRight.transform.position, 0.3f).SetEase(Ease.InSine);
        firstSpikesTweenL.transform.DOMove(tweenLeft.transform.position, 0.3f).SetEase(Ease.InSine);
        foreach(SpriteRenderer sprite in firstSpikesSprites)
        {
            sprite.DOFade(0, 0.3f);
        }
    }

    /// <summary>
    /// Swaps the first spike set for the second, fades it in, closes both halves on tweenIn, and
    /// resumes hand movement.
    /// </summary>
    public void FinalHugStage2()
    {
        secondSpikes.SetActive(true);
        firstSpikes.SetActive(false);
        foreach (SpriteRenderer sprite in secondSpikesSprites)
        {
            sprite.DOFade(1, 0.3f);
        }
        secondSpikesTweenR.transform.DOMove(tweenIn.transform.position, 0.3f).SetEase(Ease.InSine);
        secondSpikesTweenL.transform.DOMove(tweenIn.transform.position, 0.3f).SetEase(Ease.InSine);
        S_Hands.instance.pauseHandMovement = false;
    }

    /// <summary>
    /// Same as RemoveSpikes1 for the second set, which stays active until FinalHugStage3 replaces
    /// it.
    /// </summary>
    public void RemoveSpikes2()
    {
        secondSpikesTweenR.transform.DOMove(tweenRight.transform.position, 0.3f).SetEase(Ease.InSine);
        secondSpikesTweenL.transform.DOMove(tweenLeft.transform.position, 0.3f).SetEase(Ease.InSine);
        foreach (SpriteRenderer sprite in secondSpikesSprites)
        {
            sprite.DOFade(0, 0.3f);
        }
    }

    /// <summary>
    /// Swaps the second spike set for the third and closes it on tweenIn the same way, then
    /// unpauses the hands.
    /// </summary>
    public void FinalHugStage3()
    {
        thirdSpikes.SetActive(true);
        secondSpikes.SetActive(false);
        foreach (SpriteRenderer sprite in thirdSpikesSprites)
        {
            sprite.DOFade(1, 0.3f);
        }
        thirdSpikesTweenR.transform.DOMove(tweenIn.transform.position, 0.3f).SetEase(Ease.InSine);
        thirdSpikesTweenL.transform.DOMove(tweenIn.transform.position, 0.3f).SetEase(Ease.InSine);
        S_Hands.instance.pauseHandMovement = false;
    }

    /// <summary>
    /// The right zone spans x 2.5 to 7 and the left zone x -7 to -2.5, both with y from -4.5 to
    /// 4.5. The hands snap to start positions at (±4.75, -3).
    /// </summary>
    private void NormalHugLayout() //state 0
    {
        //layout shenanigans ig
        rzoneXmin.localPosition = new Vector3(2.5f, 4.5f, 0f);
        rzoneXmax.localPosition = new Vector3(7f, 4.5f, 0f);
        rzoneYmin.localPosition = new Vector3(2.5f, -4.5f, 0f);
        rzoneYmax.localPosition = new Vector3(7f, -4.5f, 0f);
        lzoneXmin.localPosition = new Vector3(-7f, 4.5f, 0f);
        lzoneXmax.localPosition = new Vector3(-2.5f, 4.5f, 0f);
        lzoneYmin.localPosition = new Vector3(-7f, -4.5f, 0f);
        lzoneYmax.localPosition = new Vector3(-2.5f, -4.5f, 0f);

        rightHandStartPos.localPosition = new Vector3(4.75f, -3f, 0f);
        leftHandStartPos.localPosition = new Vector3(-4.75f, -3f, 0f);

        rightHand.localPosition = rightHandStartPos.localPosition;
        leftHand.localPosition = leftHandStartPos.localPosition;

        minigame1LayoutVisual.SetActive(false);
        normalHugLayoutVisual.SetActive(true);

        //hand.sprite positions can also be changed in here
        state1Active = false;
        state2Active = false;
        state3Active = false;
    }

    /// <summary>
    /// Both zones cover the same x range of -8 to 8, so either hand can reach the whole table. The
    /// hands start at (±4.75, 0).
    /// </summary>
    private void Mg1Layout() //state 1
    {
        //layout shenanigans ig
        rzoneXmin.localPosition = new Vector3(-8f, 4.5f, 0f);
        rzoneXmax.localPosition = new Vector3(8f, 4.5f, 0f);
        rzoneYmin.localPosition = new Vector3(-8f, -4.5f, 0f);
        rzoneYmax.localPosition = new Vector3(8f, -4.5f, 0f);
        lzoneXmin.localPosition = new Vector3(-8f, 4.5f, 0f);
        lzoneXmax.localPosition = new Vector3(8f, 4.5f, 0f);
        lzoneYmin.localPosition = new Vector3(-8f, -4.5f, 0f);
        lzoneYmax.localPosition = new Vector3(8f, -4.5f, 0f);

        rightHandStartPos.localPosition = new Vector3(4.75f, 0, 0f);
        leftHandStartPos.localPosition = new Vector3(-4.75f, 0, 0f);

        rightHand.localPosition = rightHandStartPos.localPosition;
        leftHand.localPosition = leftHandStartPos.localPosition;

        normalHugLayoutVisual.SetActive(false);
        minigame1LayoutVisual.SetActive(true);
        //hand.sprite positions can also be changed in here
        state0Active = false;
        state2Active = false;
        state3Active = false;
    }

    /// <summary>
    /// This layout sets the zone markers in world space and leaves the hands where they are. It
    /// fades the normal layout visuals out and makes the fake table draggable by enabling its
    /// collider and tinting its sprite.
    /// </summary>
    private void Hug2DragLayout() //state 2
    {
        //layout shenanigans ig
        rzoneXmin.position = new Vector3(-8f, 4.5f, 0f);
        rzoneXmax.position = new Vector3(8f, 4.5f, 0f);
        rzoneYmin.position = new Vector3(-8f, -4.5f, 0f);
        rzoneYmax.position = new Vector3(8f, -4.5f, 0f);
        lzoneXmin.position = new Vector3(-8f, 4.5f, 0f);
        lzoneXmax.position = new Vector3(8f, 4.5f, 0f);
        lzoneYmin.position = new Vector3(-8f, -4.5f, 0f);
        lzoneYmax.position = new Vector3(8f, -4.5f, 0f);

        spriteRenderers = normalHugLayoutVisual.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sprite in spriteRenderers)
        {
            sprite.DOFade(0, 1);
        }
        fakeTableCollider.SetActive(true);
        fakeTableSprite.GetComponent<SpriteRenderer>().DOColor(draggyColor, 0.6f);
        //hand.sprite positions can also be changed in here
        state0Active = false;
        state1Active = false;
        state3Active = false;
    }

    /// <summary>
    /// The zones match the normal layout, but the hands start lower and closer together, at (±3.69,
    /// -4).
    /// </summary>
    private void ExtraHug1() //state 3
    {
        rzoneXmin.localPosition = new Vector3(2.5f, 4.5f, 0f);
        rzoneXmax.localPosition = new Vector3(7f, 4.5f, 0f);
        rzoneYmin.localPosition = new Vector3(2.5f, -4.5f, 0f);
        rzoneYmax.localPosition = new Vector3(7f, -4.5f, 0f);
        lzoneXmin.localPosition = new Vector3(-7f, 4.5f, 0f);
        lzoneXmax.localPosition = new Vector3(-2.5f, 4.5f, 0f);
        lzoneYmin.localPosition = new Vector3(-7f, -4.5f, 0f);
        lzoneYmax.localPosition = new Vector3(-2.5f, -4.5f, 0f);

        rightHandStartPos.localPosition = new Vector3(3.69f, -4f, 0f);
        leftHandStartPos.localPosition = new Vector3(-3.69f, -4f, 0f);

        rightHand.localPosition = rightHandStartPos.localPosition;
        leftHand.localPosition = leftHandStartPos.localPosition;

        // Layers are pushed back first. Then both hand sprites are moved to the "Default" layer at
        // order 5 to sit in front of the spike level.
        S_SceneChangers.instance.PushBackInLayers();
        
        rightHandSprite.sortingLayerName = "Default";
        rightHandSprite.sortingOrder = 5;
        leftHandSprite.sortingLayerName = "Default";
        leftHandSprite.sortingOrder = 5;

        spikeLevel.SetActive(true);
        firstSpikes.SetActive(true);

        normalHugLayoutVisual.SetActive(false);
        specialHugLayoutVisual.SetActive(true);

        //hand.sprite positions can also be changed in here
        state0Active = false;
        state1Active = false;
        state2Active = false;
    }
}
