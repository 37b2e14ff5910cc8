/*
 * Connects an Ink story's external function calls to scene effects: the script calls a named
 * function with a bool, int or string, and the bound lambda moves characters and UI with DOTween,
 * toggles objects, plays FMOD one-shots, or hands the step to the S_Hands, S_MinigameManager and
 * S_TransitionManager singletons. The component stores itself in a static field on Awake so
 * dialogue code can fetch it with GetInstance, call Bind on a Story before the script runs these
 * functions, and call Unbind afterwards. Integer-coded functions such as startHug, event and
 * minigame pick a scripted step with a switch, and values without a case do nothing. The only
 * state kept between calls is the assistant's down flag and the public hug-progress flags.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ink.Runtime;
using TMPro;
using Cinemachine;

/// <summary>
/// Holds the scene references each story step needs, assigned in the Inspector, and the lambdas
/// that act on them once Bind has run.
/// </summary>
public class S_InkExternalFunctions : MonoBehaviour
{
    /// <summary>
    /// Shared handle returned by GetInstance; if two components exist, the one whose Awake runs
    /// last is kept.
    /// </summary>
    private static S_InkExternalFunctions instance;

    [Header("Hand Effects")]
    [SerializeField] private GameObject handTweenerR;
    [SerializeField] private GameObject handTweenerL;
    /// <summary>
    /// Per-axis strength of the endless hand shake started by startHug step 5.
    /// </summary>
    [SerializeField] private Vector3 handShakeStrength;
    [Header("Characters")]
    [SerializeField] private GameObject SmilerVisual;
    [SerializeField] private GameObject managerHand;
    [SerializeField] private GameObject boss;
    [SerializeField] private GameObject bossBackground;
    [SerializeField] private GameObject assistant;
    [SerializeField] private GameObject assistantSprite;
    [SerializeField] private GameObject assistantTweener;
    [SerializeField] private GameObject tutorial;
    [SerializeField] private GameObject tutorialTweener;
    [SerializeField] private GameObject theBox;
    [SerializeField] private GameObject spike;
    [Header("Character Positions")]
    [SerializeField] private Transform characterIn;
    [SerializeField] private Transform characterDown;
    [SerializeField] private Transform characterRight;
    [SerializeField] private Transform characterLeft;
    [SerializeField] private Transform characterLeftBorder;
    [SerializeField] private Transform cannonballOut;
    /// <summary>
    /// Passed to DOMove as a duration in seconds, so a larger value gives a slower slide; with 0.5,
    /// a character reaches characterIn in half a second.
    /// </summary>
    [SerializeField] private float adTweenSpeed;
    [Header("HUG UI")]
    [SerializeField] private GameObject entireHugUI;
    [SerializeField] private GameObject goalR;
    [SerializeField] private GameObject goalL;
    [SerializeField] private GameObject goalRSprite;
    [SerializeField] private GameObject goalLSprite;
    [SerializeField] private GameObject miniTutorial;
    [SerializeField] private GameObject miniTutorialSprite;
    [Header("HUG UI Positions")]
    [SerializeField] private Transform HugUiIn;
    [SerializeField] private Transform HugUiOut;
    /// <summary>
    /// Duration in seconds for sliding the whole HUG UI between HugUiIn and HugUiOut; a larger
    /// value is slower.
    /// </summary>
    [SerializeField] private float uiTweenSpeed;
    [Header("Goal Positions for Level 1")]
    [SerializeField] private Transform h1GoalRTop;
    [SerializeField] private Transform h1GoalLTop;
    [SerializeField] private Transform h1GoalRBottom;
    [SerializeField] private Transform h1GoalLBottom;
    [SerializeField] private Transform h3GoalRTop;
    [SerializeField] private Transform h3GoalLTop;
    [Header("Goal Colors")]
    [SerializeField] private Color yellow0f;
    [Header("Hands")]
    [SerializeField] private Transform handL;
    [SerializeField] private Transform handR;
    [SerializeField] private Transform leftHandTopPos;
    [SerializeField] private Transform rightHandBottomPos;
    [Header("Smoke Effect")]
    [SerializeField] private GameObject smokeScreen;
    [SerializeField] private GameObject smokeR;
    [SerializeField] private GameObject smokeL;
    [SerializeField] private GameObject smokeRSprite;
    [SerializeField] private GameObject smokeLSprite;
    [SerializeField] private Transform smokeIN;
    [SerializeField] private Transform smokeOutR;
    [SerializeField] private Transform smokeOutL;
    [SerializeField] private GameObject whiteScreen;
    [Header("Other Effects")]
    [SerializeField] private GameObject warScreen;
    [Header("Shakes")]
    [SerializeField] private CinemachineImpulseSource source;
    [SerializeField] private float shakeStrengthBossBye;
    [Header("Rumble settings")]
    [SerializeField] private float rdLeft;
    [SerializeField] private float rdRight;
    [SerializeField] private float rdDuration;

    /// <summary>
    /// Progress flags, each set to true by one startHug step; of these, only preFinalStage is set
    /// back to false here, by step 16.
    /// </summary>
    [HideInInspector] public bool hug1part1;
    [HideInInspector] public bool hug1part2;
    [HideInInspector] public bool hug1part3;
    [HideInInspector] public bool hug2;
    [HideInInspector] public bool preFinalStage;
    [HideInInspector] public bool hug3part1;
    [HideInInspector] public bool hug3part2;
    [HideInInspector] public bool hug3part3;

    [SerializeField] private GameObject escapeThisMadnessButton;

    /// <summary>
    /// Set by dRemoveCharacter("assistant") and cleared by addCharacter("assistant"), which uses it
    /// to choose between two sounds.
    /// </summary>
    private bool assistantIsInDownPosition = false;

    [Header("FMOD")]
    public FMODUnity.EventReference SFXPhoneUp;
    public FMODUnity.EventReference SFXPhoneDown;

    [Header("Assistant Sounds")]
    public FMODUnity.EventReference SFXAssistantUp;
    public FMODUnity.EventReference SFXAssistantDown;
    public FMODUnity.EventReference SFXAssistantLilSlime;

    public FMODUnity.EventReference SFXTutorial;


    /// <summary>
    /// Registers this component as the shared instance, warning when one is already registered but
    /// replacing it anyway.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two InkExternalFunctions in the scene I can't handle that");
        }
        instance = this;
    }

    /// <summary>
    /// Returns null if no instance has run Awake yet.
    /// </summary>
    public static S_InkExternalFunctions GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Registers each lambda under the name the Ink script calls; the name and parameter type have
    /// to match the script's EXTERNAL declaration for the call to reach the lambda.
    /// </summary>
    public void Bind(Story story)
    {
        // Sets S_Hands' pause flag to the bool the story passes, so hand movement halts or
        // resumes.
        story.BindExternalFunction("stopHands", (bool stop)=> {
            if(stop == true)
            {
                S_Hands.instance.pauseHandMovement = true;
            }
            else
            {
                S_Hands.instance.pauseHandMovement = false;
            }
        });

        // Shows the hands on true and hides them on false through S_Hands.
        story.BindExternalFunction("showHands", (bool show) => {
            if(show == true)
            {
                S_Hands.instance.HandsVisible();
            }
            else
            {
                S_Hands.instance.HandsInvisible();
            }
        });

        // Only the value 1 acts: DOTween.Kill(1) stops every tween tagged with SetId(1), which
        // here are the looping hand shakes from startHug step 5; any other value is ignored.
        story.BindExternalFunction("stopEffect", (int intEffect) => {
            if(intEffect == 1)
            {
                DOTween.Kill(intEffect);
            }
        });

        // Part 1 slides the HUG UI in; other parts do nothing.
        story.BindExternalFunction("frequentlyUsed", (int part) => {
            if(part == 1)
            {
                entireHugUI.transform.DOMove(HugUiIn.position, uiTweenSpeed).SetEase(Ease.InOutCirc);
            }
        });

        // Each known name slides its object to characterIn over adTweenSpeed seconds, and some
        // also play a sound; unknown names are ignored. Spike uses InOutBack, which overshoots and
        // settles back.
        story.BindExternalFunction("addCharacter", (string characterName)=> {
            if(characterName == "smiler")
            {
                SmilerVisual.transform.DOMove(characterIn.position, adTweenSpeed).SetEase(Ease.InOutCirc);
            }
            else if(characterName == "manHand")
            {
                managerHand.transform.DOMove(characterIn.position, adTweenSpeed).SetEase(Ease.InOutCirc);
                FMODUnity.RuntimeManager.PlayOneShot(SFXPhoneUp);
            }
            else if(characterName == "assistant")
            {
                assistant.transform.DOMove(characterIn.position, adTweenSpeed).SetEase(Ease.InOutCirc);
                // Example: after dRemoveCharacter("assistant") the flag is true, so the next add
                // plays the up sound and clears it; a second add, with the flag already false,
                // plays the slime sound.
                if(assistantIsInDownPosition == true)
                {
                    FMODUnity.RuntimeManager.PlayOneShot(SFXAssistantUp);
                    assistantIsInDownPosition = false;
                }
                else
                {
                    FMODUnity.RuntimeManager.PlayOneShot(SFXAssistantLilSlime);
                }

            }
            else if(characterName == "tutorial")
            {
                tutorial.transform.DOMove(characterIn.position, adTweenSpeed).SetEase(Ease.InOutCirc);
                FMODUnity.RuntimeManager.PlayOneShot(SFXTutorial);
            }
            else if(characterName == "spike")
            {
                spike.transform.DOMove(characterIn.position, adTweenSpeed).SetEase(Ease.InOutBack);
            }
        });

        // Brings the assistant in to the left-border position instead of the centre.
        story.BindExternalFunction("lAddCharacter", (string characterName) => {
            if(characterName == "assistant")
            {
                assistant.transform.DOMove(characterLeftBorder.position, adTweenSpeed).SetEase(Ease.InOutCirc);
                FMODUnity.RuntimeManager.PlayOneShot(SFXAssistantLilSlime);
            }
        });

        // Slides Smiler off to the right-hand position; only "smiler" is handled.
        story.BindExternalFunction("rRemoveCharacter", (string characterName) => {
            if(characterName == "smiler")
            {
                SmilerVisual.transform.DOMove(characterRight.position, adTweenSpeed).SetEase(Ease.InOutCirc);
            }
        });
        // Slides Smiler or the assistant off to the left-hand position.
        story.BindExternalFunction("lRemoveCharacter", (string characterName) => {
            if(characterName == "smiler")
            {
                SmilerVisual.transform.DOMove(characterLeft.position, adTweenSpeed).SetEase(Ease.InOutCirc);
            }
            else if(characterName == "assistant")
            {
                assistant.transform.DOMove(characterLeft.position, adTweenSpeed).SetEase(Ease.InOutCirc);
                FMODUnity.RuntimeManager.PlayOneShot(SFXAssistantLilSlime);
            }
        });
        // Slides a character down and out; for the assistant it also records the down position so
        // the next addCharacter plays the matching up sound.
        story.BindExternalFunction("dRemoveCharacter", (string characterName) => {
            if(characterName == "smiler")
            {
                SmilerVisual.transform.DOMove(characterDown.position, adTweenSpeed).SetEase(Ease.InOutCirc);
            }
            else if(characterName == "manHand")
            {
                managerHand.transform.DOMove(characterDown.position, adTweenSpeed).SetEase(Ease.InOutCirc);
                FMODUnity.RuntimeManager.PlayOneShot(SFXPhoneDown);
            }
            else if(characterName == "assistant")
            {
                assistant.transform.DOMove(characterDown.position, adTweenSpeed).SetEase(Ease.InOutCirc);
                FMODUnity.RuntimeManager.PlayOneShot(SFXAssistantDown);
                assistantIsInDownPosition = true;
            }
        });

        // Switches a character's GameObject off without moving it, so a later activateCharacter
        // brings it back where it was left.
        story.BindExternalFunction("deactivateCharacter", (string characterName) => {
            if(characterName == "smiler")
            {
                SmilerVisual.SetActive(false);
            }
            else if(characterName == "manHand")
            {
                managerHand.SetActive(false);
            }
            else if(characterName == "boss")
            {
                boss.SetActive(false);
            }
            else if(characterName == "assistant")
            {
                assistant.SetActive(false);
            }
            else if(characterName == "tutorial")
            {
                tutorial.SetActive(false);
            }
        });

        // Same names as deactivateCharacter, plus "carton", which switches on theBox.
        story.BindExternalFunction("activateCharacter", (string characterName) => {
            if(characterName == "smiler")
            {
                SmilerVisual.SetActive(true);
            }
            else if(characterName == "manHand")
            {
                managerHand.SetActive(true);
            }
            else if(characterName == "boss")
            {
                boss.SetActive(true);
            }
            else if(characterName == "assistant")
            {
                assistant.SetActive(true);
            }
            else if(characterName == "tutorial")
            {
                tutorial.SetActive(true);
            }
            else if(characterName == "carton")
            {
                theBox.SetActive(true);
            }
        });

        // Each integer is one scripted step across the three hugs; the story calls them in order,
        // and several steps unpause the hands so the player can act once the goals are shown.
        story.BindExternalFunction("startHug", (int hugLevel) => {
            switch(hugLevel)
            {
                // Clears S_MinigameManager's state0Active flag and slides the HUG UI in.
                case 1:
                    print("Hug was started");
                    S_MinigameManager.instance.state0Active = false;
                    entireHugUI.transform.DOMove(HugUiIn.position, uiTweenSpeed).SetEase(Ease.InOutCirc);
                    break;
                // First goal only: the right goal and the mini tutorial are activated, then faded
                // to full opacity over half a second.
                case 2:
                    print("Hug 1, part 2");
                    hug1part1 = true;
                    // Each goal is activated before its fade starts so the fade plays on an object
                    // that is shown.
                    goalR.SetActive(true);
                    goalRSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    miniTutorial.SetActive(true);
                    miniTutorialSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    S_Hands.instance.pauseHandMovement = false;
                    break;
                // Both goals are shown, the right one turned yellow, and the hands are unpaused.
                case 3:
                    print("Hug 1, part 2");
                    hug1part2 = true;
                    goalRSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalR.SetActive(true);
                    goalL.SetActive(true);
                    goalRSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    S_Hands.instance.pauseHandMovement = false;
                    break;
                // Both goals turn yellow and fade in, and hands move again.
                case 4:
                    print("Hug 1, part 3");
                    hug1part3 = true;
                    goalRSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalR.SetActive(true);
                    goalL.SetActive(true);
                    goalRSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    S_Hands.instance.pauseHandMovement = false;
                    break;
                // Shakes both hand tweeners for 5 seconds with vibrato 10 and randomness 50,
                // looping forever in yoyo mode; SetId(1) lets stopEffect(1) end them.
                case 5:
                    print("Hug 2 was started");
                    handTweenerL.transform.DOShakePosition(5, handShakeStrength, 10, 50).SetLoops(-1, LoopType.Yoyo).SetId(1);
                    handTweenerR.transform.DOShakePosition(5, handShakeStrength, 10, 50).SetLoops(-1, LoopType.Yoyo).SetId(1);
                    entireHugUI.transform.DOMove(HugUiIn.position, uiTweenSpeed).SetEase(Ease.InOutCirc);
                    break;
                // Puts S_MinigameManager into HUG UI state 2.
                case 6:
                    S_MinigameManager.instance.hugUIState = 2;
                    break;
                case 7:
                    S_MinigameManager.instance.GoodbyeTable();
                    break;
                case 8:
                    S_MinigameManager.instance.CoverCed();
                    break;
                case 9:
                    S_MinigameManager.instance.FreeingCed();
                    break;
                // The colliders are turned off first so the goals, shown in yellow over one
                // second, can't be reached until step 12 turns them back on.
                case 10:
                    goalR.GetComponentInChildren<CircleCollider2D>().enabled = false; goalL.GetComponentInChildren<CircleCollider2D>().enabled = false;

                    goalRSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalR.SetActive(true);
                    goalL.SetActive(true);
                    goalRSprite.GetComponent<SpriteRenderer>().DOFade(1, 1);
                    goalLSprite.GetComponent<SpriteRenderer>().DOFade(1, 1);
                    break;
                // Goals glide to their positions over 0.8 seconds while the hands jump to theirs
                // in 0.1 seconds; the left hand is sent to the left goal's top position.
                case 11:
                    goalR.transform.DOMove(h1GoalRTop.position, 0.8f).SetEase(Ease.InOutCirc);
                    goalL.transform.DOMove(h1GoalLBottom.position, 0.8f).SetEase(Ease.InOutCirc);
                    handL.transform.DOMove(h1GoalLTop.position, 0.1f);
                    handR.transform.DOMove(rightHandBottomPos.position, 0.1f);
                    break;
                // Re-enables the goal colliders switched off in step 10 and sets the hug2 flag.
                case 12:
                    goalR.GetComponentInChildren<CircleCollider2D>().enabled = true; goalL.GetComponentInChildren<CircleCollider2D>().enabled = true;

                    hug2 = true;
                    break;
                // Pauses the hands, switches the HUG UI to state 3, and snaps both goals to the
                // third-hug positions before they fade in yellow.
                case 13:
                    S_Hands.instance.pauseHandMovement = true;
                    S_MinigameManager.instance.hugUIState = 3;
                    goalR.transform.DOMove(h3GoalRTop.position, 0.1f);
                    goalL.transform.DOMove(h3GoalLTop.position, 0.1f);
                    goalRSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);

                    // Moves both goal sprites to the Default sorting layer at order 2, which sets
                    // how they stack against other sprites on that layer.
                    goalRSprite.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
                    goalRSprite.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    goalLSprite.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
                    goalLSprite.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    goalR.SetActive(true);
                    goalL.SetActive(true);
                    goalRSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    break;
                // Slides the HUG UI in, lets the hands move, and marks the pre-final stage and the
                // first part of hug 3.
                case 14:
                    entireHugUI.transform.DOMove(HugUiIn.position, uiTweenSpeed).SetEase(Ease.InOutCirc);
                    S_Hands.instance.pauseHandMovement = false;

                    preFinalStage = true;

                    hug3part1 = true;
                    break;
                // Starts the second final-hug stage, shows the escape button, and shows both goals
                // in yellow again.
                case 15:
                    S_MinigameManager.instance.FinalHugStage2();
                    escapeThisMadnessButton.SetActive(true);

                    goalR.SetActive(true);
                    goalL.SetActive(true);
                    goalRSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalRSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);

                    hug3part2 = true;
                    break;
                // Starts the third final-hug stage and shows the goals; preFinalStage is cleared
                // here while hug3part3 is set.
                case 16:
                    S_MinigameManager.instance.FinalHugStage3();

                    goalR.SetActive(true);
                    goalL.SetActive(true);
                    goalRSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOColor(yellow0f, 0.5f);
                    goalRSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                    goalLSprite.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);

                    preFinalStage = false;
                    hug3part3 = true;

                    break;
            }
        });

        // Numbered story events: scene transitions go to S_TransitionManager, and the rest drive
        // the war overlay, the assistant and tutorial reaction, and the assistant's sorting layer.
        story.BindExternalFunction("event", (int eventPart)=> {
            switch(eventPart)
            {
                case 1:
                    S_TransitionManager.instance.Transition1();
                    break;
                case 2:
                    // Fades the war overlay to almost opaque (alpha 0.98) over half a second with
                    // a flash ease; event 3 fades it back to transparent in 0.2 seconds.
                    warScreen.GetComponent<SpriteRenderer>().DOFade(0.98f, 0.5f).SetEase(Ease.InOutFlash);
                    break;
                case 3:
                    warScreen.GetComponent<SpriteRenderer>().DOFade(0, 0.2f);
                    break;
                case 4:
                    // Shakes both tweeners for 0.5 seconds with strength 2, vibrato 20 and
                    // randomness 50, fading out, while the assistant slides left and the tutorial
                    // slides down.
                    assistantTweener.transform.DOShakePosition(0.5f, 2, 20, 50, false, true);

                    tutorialTweener.transform.DOShakePosition(0.5f, 2, 20, 50, false, true);
                    assistant.transform.DOMove(characterLeft.position, adTweenSpeed).SetEase(Ease.InOutCirc);
                    tutorial.transform.DOMove(characterDown.position, adTweenSpeed).SetEase(Ease.InOutCirc);
                    break;
                case 5:
                    // Puts the assistant sprite on the OverlayUI layer; events 6 and 7 return it
                    // to the Character layer.
                    assistantSprite.GetComponent<SpriteRenderer>().sortingLayerName = "OverlayUI";
                    break;
                case 6:
                    assistantSprite.GetComponent<SpriteRenderer>().sortingLayerName = "Character";
                    break;
                case 7:
                    assistantSprite.GetComponent<SpriteRenderer>().sortingLayerName = "Character";
                    break;
                case 8:
                    S_TransitionManager.instance.ExitTheOffice();
                    break;
                case 9:
                    S_TransitionManager.instance.InTheOffice();
                    break;
                case 10:
                    S_TransitionManager.instance.WalkDownTheOffice();
                    break;
                case 11:
                    S_TransitionManager.instance.StartEnding();
                    break;
            }
        });

        // Steps for the first minigame: entering, sliding the HUG UI in with hands unpaused,
        // sliding it out, leaving, and readying hug 2.
        story.BindExternalFunction("minigame", (int mgPart) => {
            switch(mgPart)
            {
                case 1:
                    S_MinigameManager.instance.Minigame1Enter();
                    break;
                case 2:
                    print("Minigame started");
                    S_Hands.instance.pauseHandMovement = false;
                    entireHugUI.transform.DOMove(HugUiIn.position, uiTweenSpeed).SetEase(Ease.InOutCirc);
                    break;
                case 3:
                    entireHugUI.transform.DOMove(HugUiOut.position, uiTweenSpeed).SetEase(Ease.InOutCirc);
                    break;
                case 4:
                    S_MinigameManager.instance.LeaveMinigame1();
                    break;
                case 5:
                    S_MinigameManager.instance.ReadyForHug2();
                    break;
            }
        });

        // Starts the win transition for hug 1 or hug 2; other levels are ignored.
        story.BindExternalFunction("wonLevel", (int level)=> {
            switch(level)
            {
                case 1:
                    S_TransitionManager.instance.WonHug1();
                    break;
                case 2:
                    S_TransitionManager.instance.WonHug2();
                    break;
                default:
                    break;
            }
            
        });

        // Step 1 brings the boss on while the smoke fades out over half a second and drifts apart
        // over 3 seconds; step 2 starts the boss exit transition.
        story.BindExternalFunction("bossAnim", (int anim) => {
            switch (anim)
            {
                case 1:
                    boss.SetActive(true);
                    smokeRSprite.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);
                    smokeLSprite.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f);

                    // OutBack overshoots the target slightly before settling, so the smoke pushes
                    // past its out position and eases back.
                    smokeR.transform.DOMove(smokeOutR.position, 3f).SetEase(Ease.OutBack);
                    smokeL.transform.DOMove(smokeOutL.position, 3f).SetEase(Ease.OutBack);
                    break;
                case 2:
                    S_TransitionManager.instance.BossBye();
                    break;
                default:
                    break;
            }
        });

        story.BindExternalFunction("dialogueDown", (int Seconds) => {
        });
    }
    /// <summary>
    /// Removes bindings by the same names used in Bind, so a name has to be changed in both places.
    /// </summary>
    public void Unbind(Story story)
    {
        story.UnbindExternalFunction("stopHands");
        story.UnbindExternalFunction("showHands");
        story.UnbindExternalFunction("stopEffect");
        story.UnbindExternalFunction("frequentlyUsed");
        story.UnbindExternalFunction("addCharacter");
        story.UnbindExternalFunction("lAddCharacter");
        story.UnbindExternalFunction("rRemoveCharacter");
        story.UnbindExternalFunction("lRemoveCharacter");
        story.UnbindExternalFunction("dRemoveCharacter");
        story.UnbindExternalFunction("deactivateCharacter");
        story.UnbindExternalFunction("activateCharacter");
        story.UnbindExternalFunction("event");
        story.UnbindExternalFunction("wonLevel");
        story.UnbindExternalFunction("minigame");
        story.UnbindExternalFunction("dialogueDown");
    }
}
