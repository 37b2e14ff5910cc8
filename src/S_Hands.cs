using UnityEngine;

/// <summary>
/// Moves the two hands with the two sticks, each inside the box spanned by its four zone points,
/// and closes a hand while its trigger is held, grabbing what that hand touches.
/// </summary>
public class S_Hands : MonoBehaviour
{
    public static S_Hands instance;

    [Header("The Hands")]
    public GameObject rightHand;
    public GameObject leftHand;

    [Header("Speeds")]
    public float speedR = 10;
    public float speedL = 10;

    [Header("States")]
    public bool pauseHandMovement;
    public bool rClosed, lClosed;
    public bool rightGrabbed, leftGrabbed;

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

    [Header("Goals")]
    [SerializeField] private GameObject goalR;
    [SerializeField] private GameObject goalL;

    private RightHandControls controls;
    private S_HandCollision rightCollision;
    private S_HandCollision leftCollision;

    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two Hands in the scene I can't handle that");
        }
        instance = this;

        controls = new RightHandControls();
        controls.Enable();
    }

    private void Start()
    {
        rightCollision = rightHand.GetComponentInChildren<S_HandCollision>();
        leftCollision = leftHand.GetComponentInChildren<S_HandCollision>();
    }

    private void Update()
    {
        if (!pauseHandMovement)
        {
            Move(rightHand.transform, controls.Hands.MoveRight.ReadValue<Vector2>() * speedR, rzoneXmin, rzoneXmax, rzoneYmin, rzoneYmax);
            Move(leftHand.transform, controls.Hands.MoveLeft.ReadValue<Vector2>() * speedL, lzoneXmin, lzoneXmax, lzoneYmin, lzoneYmax);
        }

        if (controls.Hands.GrabRight.WasPressedThisFrame())
        {
            rClosed = true;
            Grab(rightCollision, goalR);
        }
        if (controls.Hands.GrabRight.WasReleasedThisFrame())
        {
            rClosed = false;
            Release(rightCollision, goalR);
        }
        if (controls.Hands.GrabLeft.WasPressedThisFrame())
        {
            lClosed = true;
            Grab(leftCollision, goalL);
        }
        if (controls.Hands.GrabLeft.WasReleasedThisFrame())
        {
            lClosed = false;
            Release(leftCollision, goalL);
        }
    }

    /// <summary>
    /// The zone points mark the corners of the box, so the bounds are the smallest and largest of
    /// their coordinates.
    /// </summary>
    private void Move(Transform hand, Vector2 velocity, Transform a, Transform b, Transform c, Transform d)
    {
        Vector3 p = hand.position + (Vector3)velocity * Time.deltaTime;
        p.x = Mathf.Clamp(p.x, Mathf.Min(a.position.x, b.position.x, c.position.x, d.position.x), Mathf.Max(a.position.x, b.position.x, c.position.x, d.position.x));
        p.y = Mathf.Clamp(p.y, Mathf.Min(a.position.y, b.position.y, c.position.y, d.position.y), Mathf.Max(a.position.y, b.position.y, c.position.y, d.position.y));
        hand.position = p;
    }

    private void Grab(S_HandCollision hand, GameObject goal)
    {
        hand.GrabDraggy();
        hand.GrabFakeTable();
        hand.GrabSticky();
        goal.GetComponent<S_GoalBehaviour>().GrabGoal();
    }

    /// <summary>
    /// The table and the sticky object are let go before the items, because ReleaseDraggy reads
    /// the hand's first child as an item.
    /// </summary>
    private void Release(S_HandCollision hand, GameObject goal)
    {
        hand.ReleaseFakeTable();
        hand.ReleaseSticky();
        hand.ReleaseDraggy();
        goal.GetComponent<S_GoalBehaviour>().ReleaseGoal();
    }

    public void HandsVisible()
    {
        rightHand.SetActive(true);
        leftHand.SetActive(true);
    }

    public void HandsInvisible()
    {
        rightHand.SetActive(false);
        leftHand.SetActive(false);
    }
}
