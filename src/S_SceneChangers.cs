/*
 * Moves three black panels between their In and Out transforms to cover or uncover the screen
 * around scene changes, using DOTween moves and an FMOD sound for each direction. Start opens or
 * closes them according to openPanelsAtStart. It can also move the blackPanels renderers to the
 * Effects sorting layer. Other scripts reach the registered instance through GetInstance.
 */
using DG.Tweening;
using FMODUnity;
using UnityEngine;

public class S_SceneChangers : MonoBehaviour
{
    //Just done for prototype (hardcoded and limited to 3)

    [Header("FMOD")]
    public EventReference SFXOpenPanels;
    public EventReference SFXClosePanels;

    [Header("Black Panels to hide Scene changes")]
    [SerializeField] private GameObject allPanels;
    [SerializeField] private GameObject panel1;
    [SerializeField] private Transform posP1In;
    [SerializeField] private Transform posP1Out;
    [SerializeField] private GameObject panel2;
    [SerializeField] private Transform posP2In;
    [SerializeField] private Transform posP2Out;
    [SerializeField] private GameObject panel3;
    [SerializeField] private Transform posP3In;
    [SerializeField] private Transform posP3Out;
    [SerializeField] private float blackPanelSpeed;

    [Header("Black Panels to hide Scene changes")]
    [SerializeField] private SpriteRenderer[] blackPanels;

    [Header("Yo should I open the Panels when you hit play???")]
    [SerializeField] private bool openPanelsAtStart;

    [SerializeField] private bool pushPanelsBackAtStart;

    public static S_SceneChangers instance;

    private void Awake()
    {
        // A second instance returns here without claiming instance, so the first one to wake stays
        // registered.
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two SceneChangers in the scene I can't handle that");
                return;
        }
        instance = this;
    }

    public static S_SceneChangers GetInstance()
    {
        return instance;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (openPanelsAtStart == true)
        {
            OpenBlackPanels();

        }
        else
        {
            CloseBlackPanels();

        }

        if (pushPanelsBackAtStart == true)
        {
            PushBackInLayers();
        }
    }

    /// <summary>
    /// All three panels move over the same blackPanelSpeed duration with Ease.InBack, which first
    /// pulls slightly away from the target before accelerating into it; the sound plays as the
    /// moves start.
    /// </summary>
    public void OpenBlackPanels()
    {
        panel1.transform.DOMove(posP1Out.position, blackPanelSpeed).SetEase(Ease.InBack);
        panel2.transform.DOMove(posP2Out.position, blackPanelSpeed).SetEase(Ease.InBack);
        panel3.transform.DOMove(posP3Out.position, blackPanelSpeed).SetEase(Ease.InBack);
        RuntimeManager.PlayOneShot(SFXOpenPanels);
    }

    public void CloseBlackPanels()
    {
        panel1.transform.DOMove(posP1In.position, blackPanelSpeed).SetEase(Ease.InBack);
        panel2.transform.DOMove(posP2In.position, blackPanelSpeed).SetEase(Ease.InBack);
        panel3.transform.DOMove(posP3In.position, blackPanelSpeed).SetEase(Ease.InBack);
        RuntimeManager.PlayOneShot(SFXClosePanels);
    }

    public void PushBackInLayers()
    {
        // Only the renderers listed in blackPanels change sorting layer; panel1 to panel3 are
        // moved but re-layered only if they also appear in the array.
        foreach (var item in blackPanels)
        {
            item.sortingLayerName = "Effects";
        }
    }
}
