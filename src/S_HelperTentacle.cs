/*
 * Plays one tentacle poke per request. A coroutine moves the tentacle to a random world X and Y
 * within the set ranges, waits, then tweens it back to its starting local position at a random
 * speed, playing a sound each way. The cor field blocks overlapping pokes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FMODUnity;

public class S_HelperTentacle : MonoBehaviour
{
    [SerializeField] private GameObject tentacleTweener;
    [SerializeField] private float tentacleGoalPosMinY;
    [SerializeField] private float tentacleGoalPosMaxY;
    [SerializeField] private float tentacleGoalPosMinX;
    [SerializeField] private float tentacleGoalPosMaxX;


    private Vector3 startPosition;

    [Header("Timerange of Tween duration can't be too fast or slow")]
    [SerializeField] private float tweenSpeed;
    [SerializeField] private float tweenSpeedBackMin;
    [SerializeField] private float tweenSpeedBackMax;

    public Coroutine cor;

    [Header("FMOD")]
    public EventReference SFXLilSlimies;

    public static S_HelperTentacle instance;

    private void Awake()
    {
        // A second instance only logs a warning and then replaces the first, so the last tentacle
        // to wake is the one GetInstance returns.
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two HelperTentacles in the scene I can't handle that");
        }
        instance = this;
    }


    // Start is called before the first frame update
    void Start()
    {
        startPosition = tentacleTweener.transform.localPosition; //The startposition has to be the local position that or else it can get messed up if parented 
    }



    public static S_HelperTentacle GetInstance()
    {
        return instance;
    }



    public void helperTentacle()
    {

        // cor stays non-null until tentacleMove finishes, so calls made during a poke are ignored
        // and logged.
        if (cor == null)
        {
            cor = StartCoroutine(tentacleMove(0.1f));
        }
        else
        {
            Debug.Log("Tentacle is still tweening");
        }

    }

    private IEnumerator tentacleMove(float Seconds)
    {
        yield return new WaitForSeconds(Seconds);//Safety for 0.1 seconds before tentacle comes from nothing
        RuntimeManager.PlayOneShot(SFXLilSlimies);
        tentacleTweener.transform.DOMoveY(Random.Range(tentacleGoalPosMaxY, tentacleGoalPosMinY), tweenSpeed);

        tentacleTweener.transform.DOMoveX(Random.Range(tentacleGoalPosMaxX, tentacleGoalPosMinX), tweenSpeed);
        // This waits for the outbound tween plus 0.2 s before the return starts. For example, with
        // tweenSpeed 0.5, cor clears 0.1 + 0.7 + 1.3 = 2.1 s after the call.
        yield return new WaitForSeconds(tweenSpeed + 0.2f);
        RuntimeManager.PlayOneShot(SFXLilSlimies);
        tentacleTweener.transform.DOLocalMove(startPosition, Random.Range(tweenSpeedBackMin, tweenSpeedBackMax));
        yield return new WaitForSeconds(1.3f);
        cor = null;
    }
}
