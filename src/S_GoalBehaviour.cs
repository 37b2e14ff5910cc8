/*
 * Drives one of two hug goals, with isRightGoal choosing whether this instance writes heldRight or
 * heldLeft on the shared S_WinManager. A Player trigger entering or leaving scales and recolors
 * the goal sprite with DOTween tweens. touchingHand is set on enter and cleared on a Player exit,
 * and GrabGoal and ReleaseGoal act only while it is set. Once the manager reports hugComplete, the
 * goal is tinted green and releasing no longer resets its look. A mini tutorial grows with the
 * goal and is faded out and deactivated on the right goal's grab.
 */
using UnityEngine;
using DG.Tweening;
using FMODUnity;

public class S_GoalBehaviour : MonoBehaviour
{
    [Header("Refrencing Scripts")]
    public GameObject hands; //Don't forget this when changing scenes, it can null your reference
    public S_Hands handControls;
    public GameObject winManager;
    public S_WinManager s_WinManager;


    [Header("Is this the right goal?")]
    [SerializeField] public bool isRightGoal;


    [Header("Goal Visuals")]
    [SerializeField] private Transform visualTransform;
    [SerializeField] private SpriteRenderer spriteGoal;

    [Header("MiniTutorial")]
    [SerializeField] private GameObject miniTutorialTweener;
    [SerializeField] private GameObject miniTutorial;
    [SerializeField] private SpriteRenderer miniTutorialSprite;


    [Header("Tween Speed")]
    [SerializeField] private float tweenScaleSpeed;

    [Header("Lerp Sizes")]
    [SerializeField] private Vector3 larger;
    [SerializeField] private Vector3 smoller;
    [SerializeField] private Vector3 grabbed;
    [SerializeField] private Vector3 normal;

    [Header("Colors")]
    [SerializeField] private Color yellow;
    [SerializeField] private Color green;
    [SerializeField] private Color red;

    private GameObject touchingHand;

    [Header("FMOD")]
    public EventReference SFXGrab;
    public EventReference SFXLetGo;

    // Start is called before the first frame update
    void Start()
    {
        // Both lookups run once here, so hands and winManager must be assigned before the scene
        // starts; every later handler dereferences s_WinManager.
        handControls = hands.GetComponent<S_Hands>();
        s_WinManager = winManager.GetComponent<S_WinManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // This is polled every frame, so once hugComplete is set a new green color tween starts on
        // each frame for as long as the flag stays true.
        if (s_WinManager.hugComplete == true)
        {
            spriteGoal.DOColor(green, tweenScaleSpeed);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        // Only colliders tagged Player react, and the Player collider's object must have a parent
        // because touchingHand is read from it below.
        if (other.CompareTag("Player"))
        {
            visualTransform.DOScale(larger, tweenScaleSpeed);

            // touchingHand holds the parent of the touching collider. GrabGoal and ReleaseGoal do
            // nothing while it is null.
            touchingHand = other.gameObject.transform.parent.gameObject;

            // The tutorial prompt grows with the goal only while it is still active; after
            // SetFalse has run it is left alone.
            if (miniTutorial.activeInHierarchy == true)
            {
                miniTutorialTweener.transform.DOScale(1.21f, tweenScaleSpeed);
            }

            // Entering alone counts as holding this goal only while the Ink external functions
            // singleton reports hug1part2; otherwise the flag waits for GrabGoal.
            if (S_InkExternalFunctions.GetInstance().hug1part2 == true)
            {
                if (isRightGoal)
                {
                    s_WinManager.heldRight = true;
                }
                else if (isRightGoal == false)
                {
                    s_WinManager.heldLeft = true;
                }
            }

        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // A Player leaving before the hug is complete clears only this goal's held flag.
        if (s_WinManager.hugComplete == false && collision.CompareTag("Player"))
        {
            if (isRightGoal)
            {
                s_WinManager.heldRight = false;
            }
            else
            {
                s_WinManager.heldLeft = false;
            }
            visualTransform.DOScale(normal, tweenScaleSpeed);
            spriteGoal.DOColor(yellow, tweenScaleSpeed);

            if (miniTutorial.activeInHierarchy == true)
            {
                miniTutorialTweener.transform.DOScale(1f, tweenScaleSpeed);
            }
        }
        else if (s_WinManager.hugComplete == true && collision.CompareTag("Player"))
        {
            // After the hug is complete the held flags are left as they are, and only the scale
            // and color return to normal and yellow.
            print("yeah you would have won this level by now");
            visualTransform.DOScale(normal, tweenScaleSpeed);
            spriteGoal.DOColor(yellow, tweenScaleSpeed);
        }


        // Only a Player exit clears touchingHand, as only a Player exit resets the flag and visuals
        // above.
        if (collision.CompareTag("Player"))
        {
            touchingHand = null;
        }

    }


    public void GrabGoal()
    {
        // Grabbing only acts while a Player hand is inside this trigger, that is, between its
        // enter and its Player exit.
        if (touchingHand != null)
        {
            RuntimeManager.PlayOneShot(SFXGrab);

            if (isRightGoal == true)
            {
                print("Okay?");
                s_WinManager.heldRight = true;
                visualTransform.DOScale(grabbed, tweenScaleSpeed);
                spriteGoal.DOColor(red, tweenScaleSpeed);
                // Only the right goal fades the tutorial sprite to zero alpha over one second.
                // SetFalse then deactivates the tutorial, so later enters and exits skip it.
                if (miniTutorial.activeInHierarchy == true)
                {
                    miniTutorialTweener.transform.DOScale(1f, tweenScaleSpeed);
                    miniTutorialSprite.DOFade(0, 1f).OnComplete(SetFalse);
                }
            }
            else
            {
                print("Okay?");
                s_WinManager.heldLeft = true;
                visualTransform.DOScale(grabbed, tweenScaleSpeed);
                spriteGoal.DOColor(red, tweenScaleSpeed);
            }
        }

    }

    public void ReleaseGoal()
    {
        if (touchingHand != null)
        {
            RuntimeManager.PlayOneShot(SFXLetGo);
            if (isRightGoal == true)
            {
                // The held flag is cleared even after hugComplete; only the visual reset below
                // depends on the hug still being incomplete.
                s_WinManager.heldRight = false;

                if (s_WinManager.hugComplete == false)
                {
                    s_WinManager.heldRight = false;
                    // The goal returns to the larger size rather than normal, since the hand is
                    // still inside the trigger after letting go.
                    visualTransform.DOScale(larger, tweenScaleSpeed);
                    spriteGoal.DOColor(yellow, tweenScaleSpeed);

                    if (miniTutorial.activeInHierarchy == true)
                    {
                        miniTutorialTweener.transform.DOScale(1f, tweenScaleSpeed);
                    }
                }
            }
            else
            {
                s_WinManager.heldLeft = false;

                if (s_WinManager.hugComplete == false)
                {
                    s_WinManager.heldLeft = false;
                    visualTransform.DOScale(larger, tweenScaleSpeed);
                    spriteGoal.DOColor(yellow, tweenScaleSpeed);
                }
            }
        }

    }

    private void SetFalse()
    {
        miniTutorial.SetActive(false);
    }
}
