/*
 * Runs an Ink story as on-screen dialogue. EnterDialogue builds a Story from a text asset, binds
 * external functions and slides the panel in; PanelSlideIn then asks for the first line. Each
 * Continue press either hurries the line being typed or pulls the next line through
 * AdvanceDialogue, which applies its Ink tags with HandleTags and starts TypeSentence.
 * TypeSentence splits the line into command and text segments, runs each command through
 * HandleStrings (speed, font, shake, character animations and sounds), and reveals the text one
 * character at a time with a typing sound picked by the colour tag. When the story cannot
 * continue, ExitDialogueMode slides the panel out and unbinds the story; isWriting, contMax,
 * textSpeed and whoIsTalking are shared across all these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ink.Runtime;
using TMPro;
using UnityEngine.InputSystem;
using Cinemachine;
using DG.Tweening;
using UnityEngine.UI;
using FMODUnity;

public class S_DialogueManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. A second manager logs a warning and then replaces the first, so GetInstance
    /// returns the last one awakened.
    /// </summary>
    static S_DialogueManager instance;
    
    [Header("Dialogue UI")]
    [SerializeField] private GameObject dialoguePanel;
    [SerializeField] private TextMeshProUGUI dialogueText;
    [HideInInspector] private TMP_Text textComponent; //il texto
    [SerializeField] private GameObject nameTextPanel;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private GameObject xButton;
    [SerializeField] private CanvasGroup xButtonSpriteX;
    [SerializeField] private CanvasGroup xButtonSpriteBG;
    [SerializeField] private CanvasGroup nameTagSprite;
    [SerializeField] private CanvasGroup nameTagSpriteBG;

    [Header("Fill only for debug purposes")]
    [SerializeField] private TextAsset inkFile;
    /// <summary>
    /// Fetched from dialoguePanel in Start; the layout tag plays its value as a state name on it.
    /// </summary>
    private Animator layoutAnimator;

    /// <summary>
    /// Seconds waited before each segment and after each revealed character. Speed commands in
    /// HandleStrings set it and CompleteSentence lowers it, and the value stays until a later speed
    /// command changes it, even across lines.
    /// </summary>
    [SerializeField] public float textSpeed;

    /// <summary>
    /// True from EnterDialogue until PanelDown. While it is false, Update returns at once and
    /// ignores all input.
    /// </summary>
    public bool dialogueIsPlaying;
    /// <summary>
    /// True while TypeSentence is revealing text. ContinueStory reads it to choose between hurrying
    /// the current line and advancing the story.
    /// </summary>
    private bool isWriting;
    private string currentSentence;
    private string invisibleText;
    /// <summary>
    /// Set by CompleteSentence so speed commands later in the same line are ignored and the hurried
    /// speed holds. TypeSentence clears it at the start of every line.
    /// </summary>
    private bool disableCommands;
    /// <summary>
    /// Tracks whether the name tag sprites are faded out, so a named speaker fades them in only
    /// once and not on every line.
    /// </summary>
    private bool nameTagInvisible;

    //INVERTITI ORA BBY
    [Header("Text Panel Positions")]
    [SerializeField] Transform panelUp;
    /// <summary>
    /// panelDown is where the panel rests on entry and panelOut is where it goes on exit. The
    /// position tag can move it to any of the four.
    /// </summary>
    [SerializeField] Transform panelDown;
    [SerializeField] Transform panelOut;
    [SerializeField] Transform panelLeft;

    private Story story;

    /// <summary>
    /// Keys of Ink tags written as "key:value". HandleTags trims the key and switches on these
    /// constants.
    /// </summary>
    private const string SPEAKER_TAG = "speaker";
    private const string LAYOUT_TAG = "layout";
    private const string POSITION_TAG = "position";
    private const string COLOR_TAG = "color";

    private const string ANIM_TAG = "anim";

    //CHARACTERS
    [Header("Characters")]
    [SerializeField] private GameObject smilerSprite;
    /// <summary>
    /// Each animator is fetched from its sprite object in Start. Shake and punch tweens go to the
    /// separate tweener objects, not to the sprites.
    /// </summary>
    private Animator smilerAnimator;

    [SerializeField] private GameObject bossSprite;
    private Animator bossAnimator;
    [SerializeField] private GameObject bossTweener;

    [SerializeField] private GameObject assistantSprite;
    private Animator assistantAnimator;
    [SerializeField] private GameObject assistantTweener;

    [SerializeField] private GameObject spikeSprite;
    private Animator spikeAnimator;
    [SerializeField] private GameObject spikeTweener;

    //SHAKES
    [Header("Shakes")]
    [SerializeField] CinemachineImpulseSource source;
    /// <summary>
    /// Impulse strength for the quake command. rdLeft, rdRight and rdDuration go to the rumble
    /// manager at the same moment.
    /// </summary>
    [SerializeField] float shakeStrengthScream;

    [Header("Rumble settings for screenshakes")]
    [SerializeField] float rdLeft;
    [SerializeField] float rdRight;
    [SerializeField] float rdDuration;

    //COLORS
    [Header("Font Colors")]
    [SerializeField] Color white;
    [SerializeField] Color grey;
    [SerializeField] Color yellow;
    [SerializeField] Color violet;
    [SerializeField] Color red;

    /// <summary>
    /// When true, AdvanceDialogue takes all remaining content at once with ContinueMaximally,
    /// Update calls ContinueStory every frame, and presses no longer hurry typing. The oContMax
    /// command sets it; dContMax or the end of the story clears it.
    /// </summary>
    public bool contMax;
    /// <summary>
    /// Toggled by the jitter and nojitter commands; Wiggle keeps looping only while it is true.
    /// </summary>
    bool wiggle;

    /// <summary>
    /// cor is the running TypeSentence and wiggleCor the most recent Wiggle. AdvanceDialogue stops
    /// both before a new line starts typing.
    /// </summary>
    Coroutine cor;
    Coroutine wiggleCor;

    /// <summary>
    /// When ticked, Update starts inkFile as a new story. Update returns early when no dialogue is
    /// playing, so this only happens on a frame while a dialogue is already running.
    /// </summary>
    [Header("Testing Dialogue From Inspector")]
    public bool dialogueGo;

    /// <summary>
    /// Created and enabled in Awake; Update polls its Hands.Continue action.
    /// </summary>
    private RightHandControls rhControls;
    /// <summary>
    /// whoIsTalking is set by the color tag: 1 white, 2 grey, 3 yellow, 4 violet, 5 red.
    /// TypeSentence picks the per-character sound from it, and 5 or the initial 0 play no typing
    /// sound.
    /// </summary>
    [Header("FMOD")]
    int whoIsTalking;

    [Header("Text Continue Sound")]
    public EventReference SFXTextContinue;

    [Header("Text Type Sounds")]
    public EventReference SFXTypeCed;
    public EventReference SFXTypeBoss;
    public EventReference SFXTypeManager;
    public EventReference SFXTypeManagerSilent;

    [Header("Boss Sounds")]
    public EventReference SFXBossLaugh;
    public EventReference SFXBossLeanIn;
    public EventReference SFXBossOpenArms;
    public EventReference SFXBossAngry;
    public EventReference SFXBossCall;
    public EventReference SFXBossClothRustle;
    public EventReference SFXBossFingerWag;
    public EventReference SFXBossClothSlap;

    [Header("Assistant Sounds")]
    public EventReference SFXCedOh;
    public EventReference SFXCedRead;
    public EventReference SFXCedThink;
    public EventReference SFXCedLilSlimes;
    public EventReference SFXCedDoublePop;
    public EventReference SFXCedExplode;

    [Header("Effect Sounds")]
    public EventReference SFXQuake;

    /// <summary>
    /// Registers the singleton and enables input before any Start or Update runs.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two DialogueManagers in the scene I can't handle that");
        }
        instance = this;

        rhControls = new RightHandControls();
        rhControls.Enable();
    }

    /// <summary>
    /// Caches the animators, so each assigned panel and character object needs an Animator. The
    /// name tag starts counted as hidden, so the first named speaker fades it in.
    /// </summary>
    private void Start()
    {
        dialogueIsPlaying = false;
        nameTagInvisible = true;

        layoutAnimator = dialoguePanel.GetComponent<Animator>();

        smilerAnimator = smilerSprite.GetComponent<Animator>();
        bossAnimator = bossSprite.GetComponent<Animator>();
        assistantAnimator = assistantSprite.GetComponent<Animator>();
        spikeAnimator = spikeSprite.GetComponent<Animator>();
    }

    public static S_DialogueManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// A Continue press and contMax can each call ContinueStory, so both can run on the same frame.
    /// </summary>
    void Update()
    {
        if (!dialogueIsPlaying)
        {
            return;
        }

        if (rhControls.Hands.Continue.WasPressedThisFrame())
        {
            ContinueStory();
        }

        if(dialogueGo)
        {
            EnterDialogue(inkFile);
        }

        if(contMax == true)
        {
            ContinueStory();
        }
    }

    /// <summary>
    /// Clears dialogueGo so the inspector trigger fires only once. Each call builds a new Story, so
    /// progress in any earlier story is dropped. Binding happens before the first Continue, which
    /// arrives 0.7 s later through PanelSlideIn.
    /// </summary>
    public void EnterDialogue(TextAsset inkFile)
    {
        dialogueGo = false;
        story = new Story(inkFile.text);
        dialogueIsPlaying = true;
        S_InkExternalFunctions.GetInstance().Bind(story);
        PanelUp();
    }

    /// <summary>
    /// Handles three cases. If a line is still typing, it hurries the line unless contMax is on. If
    /// the story can continue, it hides the prompt and advances. Otherwise it clears contMax and
    /// exits.
    /// </summary>
    public void ContinueStory()
    {
        if(isWriting)
        {
            if(!contMax)
            {
                CompleteSentence();
            }           
        }
        else
        if(story.canContinue)
        {
            RuntimeManager.PlayOneShot(SFXTextContinue);

            xButton.transform.DOPunchScale(new Vector3(0.01f, 0.01f, 0.01f), 0.2f,0,0); //sta cagata è solo per il bottone volevo metterla in elements ma sbatterebbe su di no
            // Fades the continue prompt out; TypeSentence fades it back in when the new line has
            // finished typing.
            xButtonSpriteBG.DOFade(0f, 0.2f);
            xButtonSpriteX.DOFade(0f, 0.2f);

            AdvanceDialogue();
            return;
        }
        else
        {
            RuntimeManager.PlayOneShot(SFXTextContinue);

            // Clearing contMax here stops Update from calling ContinueStory every frame after the
            // dialogue ends.
            contMax = false;

            xButton.transform.DOPunchScale(new Vector3(0.01f, 0.01f, 0.01f), 0.2f,0,0); //sta cagata è solo per il bottone volevo metterla in elements ma sbatterebbe su di no
            xButtonSpriteBG.DOFade(0f, 0.2f);
            xButtonSpriteX.DOFade(0f, 0.2f);

            ExitDialogueMode();
        }
    }

    /// <summary>
    /// Ink fills currentTags for the content just produced, so HandleTags has to run after the
    /// Continue call. The previous typing and wiggle coroutines are stopped so two lines never
    /// write into the same text.
    /// </summary>
    public void AdvanceDialogue()
    {
        if(contMax)
        {
            currentSentence = story.ContinueMaximally();
            HandleTags(story.currentTags);

            if(wiggleCor != null)
            {
                StopCoroutine(wiggleCor);
            }
            if(cor != null)
            {
                StopCoroutine(cor);
            }
            cor = StartCoroutine(TypeSentence(currentSentence));
        }
        else
        {
            if (!contMax)
            {
                currentSentence = story.Continue();
                // A final line that comes back empty ends the dialogue at once instead of typing
                // nothing and waiting for another press.
                if (currentSentence.Equals("") && !story.canContinue)
                {
                    ExitDialogueMode();
                    return;
                }

                HandleTags(story.currentTags);

                if (wiggleCor != null)
                {
                    StopCoroutine(wiggleCor);
                }
                if (cor != null)
                {
                    StopCoroutine(cor);
                }
                cor = StartCoroutine(TypeSentence(currentSentence));
            } 
        }
    }

    /// <summary>
    /// Each frame it regenerates the text mesh, then moves all four vertices of each visible
    /// character up by 2·sin(20t + 0.5x) and forward by 4 in z. Starting from a fresh mesh keeps
    /// the offsets from piling up. For example, a vertex at x = 0 sits at offset 0 when t = 0 and
    /// reaches +2 when t ≈ 0.0785 s, where the sine is 1.
    /// </summary>
    private IEnumerator Wiggle()
    {
        while(wiggle == true) //se inkuppi Jitter devi inkuppare anche No-jitter alla fine
        {
            dialogueText.ForceMeshUpdate();

            TMP_TextInfo textInfo = dialogueText.textInfo;

            for(int i = 0; i < textInfo.characterCount; ++i)
            {
                TMP_CharacterInfo charInfo = textInfo.characterInfo[i];

                if(!charInfo.isVisible)
                {
                    continue;
                }
                var vertices = textInfo.meshInfo[charInfo.materialReferenceIndex].vertices;

                for(int j = 0; j < 4; ++j)
                {
                    var orig = vertices[charInfo.vertexIndex + j];
                    vertices[charInfo.vertexIndex + j] = orig + new Vector3(0, Mathf.Sin(Time.time * 20 + orig.x * 0.5f) * 2, 4); //sta cosa la praticamente copiata va alla grande
                }
            }

            // Copies the edited vertex arrays back into each sub-mesh and uploads them. Without
            // this, the changes stay in textInfo and never appear on screen.
            for(int i = 0; i < textInfo.meshInfo.Length; ++i)
            {
                var meshInfo = textInfo.meshInfo[i];
                meshInfo.mesh.vertices = meshInfo.vertices;
                dialogueText.UpdateGeometry(meshInfo.mesh, i);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Types one Ink line. The line is a run of segments split on ';', each written as a command
    /// word, one space, then the text to show. For example "slow Hello;normal there" runs "slow"
    /// and types "Hello", then runs "normal" and types "there". A segment with no space, such as
    /// "quake", is a command alone. Empty or blank segments, such as the one after a trailing ';',
    /// are skipped.
    /// </summary>
    private IEnumerator TypeSentence(string sentence)
    {
        // Clearing disableCommands lets speed commands work again on every new line.
        disableCommands = false;
        isWriting = true;

        
        // Text is appended one segment at a time. maxVisibleCharacters starts at 0 and reveals it
        // one character per step.
        dialogueText.text = "";
        dialogueText.maxVisibleCharacters = 0;
        invisibleText = string.Empty;
        
        string[] splitSentence = sentence.Split(";");

        if (splitSentence.Length != 0)
        {
            foreach (string part in splitSentence)
            {
                if (string.IsNullOrWhiteSpace(part)) { continue; }

                // "slow Hello" gives space = 4, command "slow" and value "Hello". "quake" gives
                // space = -1, command "quake" and an empty value. A segment that begins with a
                // space gives an empty command, so each segment must start directly with its
                // command word.
                int space = part.IndexOf(' ');
                string command = space < 0 ? part.Trim() : part.Substring(0, space);
                string value = space < 0 ? "" : part.Substring(space + 1);

                // The command runs before its text is added, so a font, size or speed change
                // applies to that segment's own text.
                HandleStrings(command);
                dialogueText.text += value;

                // This wait happens once per segment, including segments that are only a command.
                // For example, a lone "pause" segment holds for 0.7 s.
                yield return new WaitForSeconds(textSpeed);

                for (int currentPosition = 0; currentPosition < value.Length; currentPosition++)
                {
                    dialogueText.maxVisibleCharacters++;

                    // Plays one sound per revealed character, chosen by the colour tag last
                    // applied.
                    if (whoIsTalking == 1)
                    {
                        RuntimeManager.PlayOneShot(SFXTypeManager);
                    }

                    if (whoIsTalking == 2)
                    {
                        RuntimeManager.PlayOneShot(SFXTypeManagerSilent);
                    }

                    if (whoIsTalking == 3)
                    {
                        RuntimeManager.PlayOneShot(SFXTypeBoss);
                    }

                    if (whoIsTalking == 4)
                    {
                        RuntimeManager.PlayOneShot(SFXTypeCed);
                    }

                    wiggleCor = StartCoroutine(Wiggle());
                    
                    yield return new WaitForSeconds(textSpeed);
                }
            }
        }

        // Fades the continue prompt back in once every segment has been revealed.
        xButtonSpriteBG.DOFade(1, 0.2f);
        xButtonSpriteX.DOFade(1, 0.2f);

        // After this, the next press advances the story instead of hurrying the line.
        isWriting = false;

    }

    /// <summary>
    /// Does not show the whole line at once. It cuts the per-character wait to 0.0001 s so the rest
    /// types out quickly, since each WaitForSeconds still lasts at least a frame, and it blocks
    /// speed commands so the rest of the line cannot slow down again. Font, sound and animation
    /// commands still run.
    /// </summary>
    private void CompleteSentence()
    {
        textSpeed = 0.0001f;
        disableCommands = true;
    }

    /// <summary>
    /// PanelDown clears dialogueIsPlaying. Unbind undoes the Bind made in EnterDialogue on the same
    /// story object.
    /// </summary>
    private void ExitDialogueMode()
    {
        print("We're done with talking");
        PanelDown();
        S_InkExternalFunctions.GetInstance().Unbind(story);
    }

    /// <summary>
    /// The panel is activated before it slides so the move is visible. The first line is requested
    /// after 0.7 s, once the 0.5 s slide has ended.
    /// </summary>
    private void PanelUp()
    {
        dialoguePanel.SetActive(true);
        dialoguePanel.transform.DOMove(panelDown.position, 0.5f).SetEase(Ease.OutBack);
        StartCoroutine(PanelSlideIn(0.7f));
    }

    /// <summary>
    /// dialogueIsPlaying is cleared at once so input stops immediately. Clearing the text and
    /// deactivating the panel wait 1 s, after the 0.5 s slide out.
    /// </summary>
    private void PanelDown()
    {
        dialoguePanel.transform.DOMove(panelOut.position, 0.5f);
        dialogueIsPlaying = false;
        StartCoroutine(PanelSlideOut(1f));
    }

    private IEnumerator PanelSlideIn(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        ContinueStory();
    }

    private IEnumerator PanelSlideOut(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        dialogueText.text = "";
        nameText.text = "";
        dialoguePanel.SetActive(false);
    }

    /// <summary>
    /// Checks the command against every known word in turn, with exact, case-sensitive matches. An
    /// unknown or empty word does nothing. Font-size words such as "40f" set that size in points.
    /// </summary>
    private void HandleStrings(string command)
    {
        if(command.Equals("0f"))
        {
            dialogueText.fontStyle = FontStyles.Normal;
        }

        if(command.Equals("1f"))
        {
            dialogueText.fontStyle = FontStyles.Bold;
        }

        if (command.Equals("2f"))
        {
            dialogueText.fontStyle = FontStyles.Italic;
        }
        if (command.Equals("30f"))
        {
            dialogueText.fontSize = 30f;
        }
        if (command.Equals("40f"))
        {
            dialogueText.fontSize = 40f;
        }
        if (command.Equals("50f"))
        {
            dialogueText.fontSize = 50f;
        }
        if (command.Equals("60f"))
        {
            dialogueText.fontSize = 60f;
        }
        if (command.Equals("80f"))
        {
            dialogueText.fontSize = 80f;
        }
        if (command.Equals("centeredT"))
        {
            dialogueText.alignment = TextAlignmentOptions.Center;
        }
        if(command.Equals("rightT"))
        {
            dialogueText.alignment = TextAlignmentOptions.CaplineLeft;
        }

        // Speed words set seconds per character: normal 0.025, slow 0.04, vslow 0.1, fast 0.01,
        // pause 0.7, comma 0.4. For example, "slow Hello" takes 0.04 s before the text plus 5 ×
        // 0.04 s, 0.24 s in all.
        if(!disableCommands)
        {
            if (command.Equals("normal"))
            {
                textSpeed = 0.025f;
            }
            if (command.Equals("slow"))
            {
                textSpeed = 0.04f;
            }
            if (command.Equals("vslow"))
            {
                textSpeed = 0.1f;
            }
            if (command.Equals("fast"))
            {
                textSpeed = 0.01f;
            }
            if (command.Equals("pause"))
            {
                textSpeed = 0.7f;
            }
            if (command.Equals("comma"))
            {
                textSpeed = 0.4f;
            }
        }
        
        // Plays the quake sound, fires a camera impulse and rumbles the controller together.
        if (command.Equals("quake"))
        {
            RuntimeManager.PlayOneShot(SFXQuake);
            source.GenerateImpulse(shakeStrengthScream);
            S_RumbleManager.instance.RumblePulse(rdLeft, rdRight, rdDuration);
        }

        //sprite riconoscimento per boss
        if (command.Equals("bNeutral"))
        {
            RuntimeManager.PlayOneShot(SFXBossClothRustle);
            // Every boss command sets the sorting order back to 0 except bIn, which sets 2 to
            // bring the boss forward.
            bossSprite.GetComponent<SpriteRenderer>().sortingOrder = 0;
            bossAnimator.Play("bNeutral");
        }

        if (command.Equals("bWag"))
        {
            RuntimeManager.PlayOneShot(SFXBossFingerWag);
            bossSprite.GetComponent<SpriteRenderer>().sortingOrder = 0;
            bossAnimator.Play("bWag");
        }

        if (command.Equals("bUp"))
        {
            RuntimeManager.PlayOneShot(SFXBossClothSlap);
            bossSprite.GetComponent<SpriteRenderer>().sortingOrder = 0;
            bossAnimator.Play("bUp");
            // The shake goes to bossTweener while the animator plays on bossSprite.
            bossTweener.transform.DOShakePosition(0.1f, new Vector3(0, 1, 0), 10, 50, false, true);
        }

        if (command.Equals("bHug"))
        {
            RuntimeManager.PlayOneShot(SFXBossOpenArms);
            bossSprite.GetComponent<SpriteRenderer>().sortingOrder = 0;
            bossAnimator.Play("bHug");
        }

        if (command.Equals("bShrug"))
        {
            RuntimeManager.PlayOneShot(SFXBossClothSlap);
            bossSprite.GetComponent<SpriteRenderer>().sortingOrder = 0;
            bossAnimator.Play("bShrug");
            bossTweener.transform.DOShakePosition(0.2f, new Vector3(0, 1, 0), 10, 50, false, true);
        }

        if (command.Equals("bIn"))
        {
            RuntimeManager.PlayOneShot(SFXBossLeanIn);
            // Sorting order 2 keeps the boss in front only until any other boss command resets it.
            bossSprite.GetComponent<SpriteRenderer>().sortingOrder = 2;
            bossAnimator.Play("bIn");
            bossTweener.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.2f, 0, 0);
        }

        if (command.Equals("bLaugh"))
        {
            RuntimeManager.PlayOneShot(SFXBossLaugh);
            bossSprite.GetComponent<SpriteRenderer>().sortingOrder = 0;
            bossAnimator.Play("bLaugh");
            bossTweener.transform.DOShakePosition(0.2f, new Vector3(0.5f, 1, 0), 20, 90, false, true);
        }

        if (command.Equals("bCall"))
        {
            RuntimeManager.PlayOneShot(SFXBossCall);
            bossSprite.GetComponent<SpriteRenderer>().sortingOrder = 0;
            bossAnimator.Play("bCall");
            bossTweener.transform.DOShakePosition(0.5f, 2f, 20, 50, false, true);
        }

        if (command.Equals("bAngry"))
        {
            RuntimeManager.PlayOneShot(SFXBossAngry);
            bossSprite.GetComponent<SpriteRenderer>().sortingOrder = 0;
            bossAnimator.Play("bAngry");
            bossTweener.transform.DOShakePosition(0.2f, 0.5f, 10, 50, false, true);
            bossTweener.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.2f, 0, 0);
        }

        //sprite riconoscimento per assistant
        if (command.Equals("aNeutral"))
        {
            RuntimeManager.PlayOneShot(SFXCedLilSlimes);
            assistantAnimator.Play("aNeutral");
        }

        if (command.Equals("aWave"))
        {
            RuntimeManager.PlayOneShot(SFXCedLilSlimes);
            assistantAnimator.Play("aWave");
        }

        if (command.Equals("aJoy"))
        {
            RuntimeManager.PlayOneShot(SFXCedLilSlimes);
            assistantAnimator.Play("aJoy");
        }

        if (command.Equals("aOh"))
        {
            RuntimeManager.PlayOneShot(SFXCedOh);
            assistantTweener.transform.DOShakePosition(0.1f, new Vector3(0, 1, 0), 10, 50, false, true);
            assistantAnimator.Play("aOh");
        }

        if (command.Equals("aRead"))
        {
            RuntimeManager.PlayOneShot(SFXCedRead);
            assistantAnimator.Play("aRead");
        }
        if (command.Equals("aThink"))
        {
            RuntimeManager.PlayOneShot(SFXCedThink);
            assistantAnimator.Play("aThink");
        }

        if (command.Equals("aCareful"))
        {
            RuntimeManager.PlayOneShot(SFXCedLilSlimes);
            assistantAnimator.Play("aCareful");
        }

        if (command.Equals("aHug"))
        {
            RuntimeManager.PlayOneShot(SFXCedLilSlimes);
            assistantAnimator.Play("aHug");
        }

        if (command.Equals("aPanic"))
        {
            RuntimeManager.PlayOneShot(SFXCedLilSlimes);
            assistantAnimator.Play("aPanic");
        }
        
        if (command.Equals("aGoop"))
        {
            RuntimeManager.PlayOneShot(SFXCedDoublePop);
            assistantAnimator.Play("aGoop");
        }

        // aLost plays only its animation, with no sound.
        if (command.Equals("aLost"))
        {
            assistantAnimator.Play("aLost");
        }

        if (command.Equals("aExplode"))
        {
            RuntimeManager.PlayOneShot(SFXCedExplode);
            assistantAnimator.Play("aExplode");
        }

        //sprite riconoscimento per il Mr.Spike lol
        if (command.Equals("sGrin"))
        {
            // The spike commands reuse the boss sound events.
            RuntimeManager.PlayOneShot(SFXBossClothSlap);
            spikeAnimator.Play("sGrin");
        }

        if (command.Equals("sTalk"))
        {
            RuntimeManager.PlayOneShot(SFXBossFingerWag);
            spikeAnimator.Play("sTalk");
        }

        if (command.Equals("sHug"))
        {
            RuntimeManager.PlayOneShot(SFXBossLeanIn);
            spikeAnimator.Play("sHug");
        }
        if (command.Equals("sRead"))
        {
            RuntimeManager.PlayOneShot(SFXBossClothRustle);
            spikeAnimator.Play("sRead");
        }

        // Setting contMax in the middle of typing takes effect at the next advance. Until then,
        // presses no longer hurry the current line.
        if(command.Equals("oContMax"))
        {
            contMax = true;
        }
        if(command.Equals("dContMax"))
        {
            contMax = false;
        }
        // These only set the flag. TypeSentence starts Wiggle while characters are revealed, and
        // nojitter lets the loop end.
        if(command.Equals("jitter"))
        {
            wiggle = true;
        }
        if (command.Equals("nojitter"))
        {
            wiggle = false;
        }
    }

    //non c'è un minimo di buonsenso ma è ti aiuta a non dimenticarti di usare i tag
    public void HandleTags(List<string> currentTags)
    {
        // Each tag is split on ':'; for example, "speaker: Boss" gives key "speaker" and value
        // "Boss". A tag with no colon is logged and skipped. A tag with more parts is logged but
        // still uses its first two, so "a:b:c" gives key a and value b.
        foreach(string tag in currentTags)
        {
            string[] splitTag = tag.Split(':');
            if(splitTag.Length != 2)
            {
                Debug.LogError("This Tag is made of more than two words:" + tag);
                if (splitTag.Length < 2) { continue; }
            }
            string tagKey = splitTag[0].Trim();
            string tagValue = splitTag[1].Trim();

            switch(tagKey)
            {
                case SPEAKER_TAG:
                    nameText.text = tagValue;
                    // The name text is set even for "none" and then cleared just below.
                    if (tagValue != "none" && nameTagInvisible == true)
                    {
                        nameTagSprite.DOFade(1, 0.2f);
                        nameTagSpriteBG.DOFade(1, 0.2f);
                        nameTagInvisible = false;
                    }
                    if (tagValue == "none")
                    {
                        nameText.text = "";
                        nameTagSprite.DOFade(0, 0.2f);
                        nameTagSpriteBG.DOFade(0, 0.2f);
                        nameTagInvisible = true;
                    }
                    break;
                // Sets the text colour, the name colour and the typing voice together. Grey keeps
                // the name white, and an unknown colour changes nothing.
                case COLOR_TAG:
                    if (tagValue == "white")
                    {
                        dialogueText.color = white;
                        nameText.color = white;
                        whoIsTalking = 1;
                    }
                    if (tagValue == "grey")
                    {
                        dialogueText.color = grey;
                        nameText.color = white;
                        whoIsTalking = 2;
                    }

                    if (tagValue == "yellow")
                    {
                        dialogueText.color = yellow;
                        nameText.color = yellow;
                        whoIsTalking = 3;
                    }
                    if (tagValue == "violet")
                    {
                        dialogueText.color = violet;
                        nameText.color = violet;
                        whoIsTalking = 4;
                    }
                    if (tagValue == "red")
                    {
                        dialogueText.color = red;
                        nameText.color = red;
                        whoIsTalking = 5; //non so se servirà ma è bello cmq keep it
                    }
                    break;
                // Moves the panel with the same ease used on entry. Unknown values leave it where
                // it is.
                case POSITION_TAG:
                    if (tagValue == "up")
                    {
                        dialoguePanel.transform.DOMove(panelUp.position, 0.5f).SetEase(Ease.OutBack);
                    }
                    if (tagValue == "left")
                    {
                        dialoguePanel.transform.DOMove(panelLeft.position, 0.5f).SetEase(Ease.OutBack);
                    }
                    if (tagValue == "down")
                    {
                        dialoguePanel.transform.DOMove(panelDown.position, 0.5f).SetEase(Ease.OutBack);
                    }
                    if (tagValue == "out")
                    {
                        dialoguePanel.transform.DOMove(panelOut.position, 0.5f).SetEase(Ease.OutBack);
                    }
                    break;
                case LAYOUT_TAG:
                    // The tag value is used directly as an animator state name on the panel.
                    layoutAnimator.Play(tagValue);
                    break;
                case ANIM_TAG:
                    // The anim tag plays its value as a state on the smiler animator.
                    smilerAnimator.Play(tagValue);
                    break;



                // Unknown keys only log a warning, and the remaining tags are still processed.
                default:
                    Debug.LogWarning("Tag came in but is not currently being handled:" + tag);
                    break;
            }
        }
    }

}
