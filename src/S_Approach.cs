/*
 * Keeps one S_Approach in a static instance and tweens characters: the boss, the assistant or
 * spike moves to approachPoint while growing to approachScale, and the boss or the assistant can
 * later be tweened back to the position and scale read in Start. Every move and scale runs
 * approachSpeed seconds with the InOutCirc ease.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Brings a character close for the hug, and the boss and the assistant back to where and how big
/// they were at Start.
/// </summary>
public class S_Approach : MonoBehaviour
{
    public static S_Approach instance;

    [Header("Characters")]
    [SerializeField] private GameObject boss;
    [SerializeField] private GameObject assistant;
    [SerializeField] private GameObject spike;

    [Header("Approach")]
    [SerializeField] private Transform approachPoint;
    [SerializeField] private Vector3 approachScale = new Vector3(1.5f, 1.5f, 1f);
    /// <summary>
    /// Used as the tween duration in seconds, so raising it slows the approach rather than speeding
    /// it up.
    /// </summary>
    [SerializeField] private float approachSpeed = 1f;

    private Vector3 bossStartPos;
    private Vector3 bossStartScale;
    private Vector3 cedStartPos;
    private Vector3 cedStartScale;

    private void Awake()
    {
        // A second copy only logs a warning and still takes over instance, so the last one to wake
        // wins.
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two Approaches in the scene I can't handle that");
        }
        instance = this;
    }

    private void Start()
    {
        // Read in Start, so a reset returns to where the characters stood then; spike has no
        // reset.
        bossStartPos = boss.transform.position;
        bossStartScale = boss.transform.localScale;
        cedStartPos = assistant.transform.position;
        cedStartScale = assistant.transform.localScale;
    }

    public void ComeHereMeBoiBoss()
    {
        ComeHere(boss);
    }

    public void ComeHereCed()
    {
        ComeHere(assistant);
    }

    public void SpikeApproach()
    {
        ComeHere(spike);
    }

    public void BossReset()
    {
        boss.transform.DOMove(bossStartPos, approachSpeed).SetEase(Ease.InOutCirc);
        boss.transform.DOScale(bossStartScale, approachSpeed).SetEase(Ease.InOutCirc);
    }

    public void CedReset()
    {
        assistant.transform.DOMove(cedStartPos, approachSpeed).SetEase(Ease.InOutCirc);
        assistant.transform.DOScale(cedStartScale, approachSpeed).SetEase(Ease.InOutCirc);
    }

    private void ComeHere(GameObject character)
    {
        character.transform.DOMove(approachPoint.position, approachSpeed).SetEase(Ease.InOutCirc);
        character.transform.DOScale(approachScale, approachSpeed).SetEase(Ease.InOutCirc);
    }
}
