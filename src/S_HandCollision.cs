/*
 * Tracks what one hand's trigger collider is touching and turns grab and release calls into
 * parenting changes. The enter, stay and exit callbacks record the current draggable item, ceiling
 * item, sticky wall object and fake table in fields, and keep per-hand flags for being over the
 * table, on the table and over the ceiling zone. The public Grab and Release methods act on those
 * fields: they parent the recorded object to this hand, change the S_Hands speed and grab flags,
 * and pick how a released item falls. isRightHand decides which flag set and which S_Hands fields
 * each instance touches. Start must run before any trigger, since every handler reads
 * handControls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FMODUnity;

public class S_HandCollision : MonoBehaviour
{
    [Header("Refrencing Scripts")]
    public GameObject hands;
    /// <summary>
    /// Replaced in Start by the S_Hands component on hands, so any inspector value is overwritten.
    /// </summary>
    public S_Hands handControls;

    [Header("For when we tween hands around")]
    public GameObject handTweener;

    [Header("Is this the right hand?")]
    [SerializeField]
    public bool isRightHand;

    /// <summary>
    /// Set by GrabFakeTable and GrabSticky and cleared by their release methods; the countdown
    /// coroutines clear only the S_Hands copy, so these can stay true after the S_Hands flag is
    /// cleared.
    /// </summary>
    [SerializeField]    
    public bool rightGrabbed;
    [SerializeField]
    public bool leftGrabbed;

    /// <summary>
    /// Zone flags: set on enter, set again on every stay frame, cleared on exit. A given instance
    /// only ever touches the right or the left set, as chosen by isRightHand.
    /// </summary>
    [HideInInspector]
    bool rightOverTable;
    [HideInInspector]
    bool leftOverTable;

    [HideInInspector]
    bool rightOnTable;
    [HideInInspector]
    bool leftOnTable;

    [HideInInspector]
    bool rightOverCed;
    [HideInInspector]
    bool leftOverCed;

    [Header("Lerp stuff for Snapback")]
    [SerializeField]
    private float lerpSpeed;
    public AnimationCurve curve;

    [Header("Rumble settings")]
    [SerializeField]
    private float rdLeft;
    [Header("Rumble settings")]
    [SerializeField]
    private float rdRight;
    [Header("Rumble settings")]
    [SerializeField]
    private float rdDuration;

    [Header("Hand Positioners for Snapback")]
    [SerializeField]
    Transform transformStartPos;
    [SerializeField]
    Transform transformHandPosUp;
    [SerializeField]
    Transform transformTheHand;
    [SerializeField]
    GameObject theHand;

    /// <summary>
    /// Parent of the last GrabnStick collider entered; cleared on exit after ReleaseSticky has run.
    /// </summary>
    GameObject grabby;

    [HideInInspector]
    public float handX;
    GameObject fakeTable;
    [HideInInspector]
    public float handY;

    /// <summary>
    /// draggy and cedItem are only assigned while the hand is open, so passing over another item
    /// while closed keeps the earlier target.
    /// </summary>
    GameObject draggy;
    GameObject cedItem;

    [Header("Tween speed for falling")]
    [SerializeField]
    private float tweenFallDurations;

    [Header("For reparenting things")]
    [SerializeField]
    private Transform officeUtensilsParent;
    /// <summary>
    /// Home parent of fake tables; GrabFakeTable only takes a table still under it, and
    /// ReleaseFakeTable puts it back here.
    /// </summary>
    [SerializeField]
    private Transform fakeTableParent;

    /// <summary>
    /// Kept so ReleaseSticky can stop a countdown that has not finished yet.
    /// </summary>
    Coroutine rHandCor;
    Coroutine lHandCor;

    [Header("FMOD")]
    public EventReference SFXGrab, SFXLetGo;
    public EventReference SFXPlaceItem;


    void Start()
    {
        handControls = hands.GetComponent<S_Hands>();       
    }

    /// <summary>
    /// Each tag is tested in its own if, so one collider is checked against every tag. Stored
    /// targets are the collider's parent object, so the tagged collider sits on a child of the
    /// item.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        //When in contact with hazard, trigger hurt animation
        if (other.CompareTag("Damage"))
        {
            print("ouch");
            if (isRightHand)
            {
                other.GetComponent<S_Damage>().OuchR();
            }
            if (!isRightHand)
            {
                other.GetComponent<S_Damage>().OuchL();
            }
        }

        //Tag that says the hand is over the moving draggy object
        if (other.CompareTag("Dragable"))
            {
                // OnHandEnter runs whether or not the hand is closed; only recording the target
                // depends on the hand being open.
                other.GetComponentInParent<S_Dragable>().OnHandEnter();

            if (isRightHand && !handControls.rClosed)
            {
                if (other.GetComponentInParent<S_Dragable>().isCedItem)
                {
                    cedItem = other.gameObject.transform.parent.gameObject;
                }
                else
                {
                    draggy = other.gameObject.transform.parent.gameObject;
                }
            }
            if (!isRightHand && !handControls.lClosed)
            {
                if (other.GetComponentInParent<S_Dragable>().isCedItem)
                {
                    cedItem = other.gameObject.transform.parent.gameObject;
                }
                else
                {
                    draggy = other.gameObject.transform.parent.gameObject;
                }
            }
        }

            //Check for wall sticky vines to release
            if (other.CompareTag("GrabnStick"))
            {
                // Recorded even while the hand is closed, unlike draggable items and tables.
                grabby = other.gameObject.transform.parent.gameObject;
            }

        if (other.CompareTag("fakeTable"))
        {
            other.GetComponentInParent<S_FakeTable>().OnHandEnter();

            if (isRightHand && !handControls.rClosed)
            {
                fakeTable = other.gameObject.transform.parent.gameObject;
            }
            if (!isRightHand && !handControls.lClosed)

            {
                fakeTable = other.gameObject.transform.parent.gameObject;
            }
        }


        if (other.CompareTag("overTable"))
        {
            if (isRightHand)
            {
                rightOverTable = true;
            }
            if (!isRightHand)
            {
                leftOverTable = true;
            }
        }

        if (other.CompareTag("onTable"))
        {
            if (isRightHand)
            {
                rightOnTable = true;
            }
            if (!isRightHand)
            {
                leftOnTable = true;
            }
        }

        if (other.CompareTag("overCed"))
        {
            if (isRightHand)
            {
                rightOverCed = true;
            }
            if (!isRightHand)
            {
                leftOverCed = true;
            }
        }
    }



    /// <summary>
    /// Reasserts the zone flags on each physics step inside a zone. If two overlapping zones share
    /// a tag and one is left, the exit clears the flag, and this turns it back on while the other
    /// zone still overlaps.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("overTable"))
        {
            if (isRightHand && !rightOverTable)
            {
                rightOverTable = true;
            }
            if (!isRightHand && !leftOverTable)
            {
                leftOverTable = true;
            }
        }

        if (collision.CompareTag("onTable"))
        {
            if (isRightHand && !rightOnTable)
            {
                rightOnTable = true;
            }
            if (!isRightHand && !leftOnTable)
            {
                leftOnTable = true;
            } 
        }


        if (collision.CompareTag("overCed"))
        {
            if (isRightHand && !rightOverCed)
            {
                rightOverCed = true;
            }
            if (!isRightHand && !leftOverCed)
            {
                leftOverCed = true;
            }
        }
    }


    void OnTriggerExit2D(Collider2D other)
    {
        // Clears only the slot matching the item type, keeping a target of the other type that the
        // hand is still over. A freed Ced item is no longer a Ced item but still sits in its slot.
        if (other.CompareTag("Dragable"))
        {
            other.GetComponentInParent<S_Dragable>().OnHandExit();

            if(other.GetComponentInParent<S_Dragable>().isCedItem || cedItem == other.transform.parent.gameObject)
                { cedItem = null; }
            else { draggy = null; }
        }


        // ReleaseSticky runs before grabby is cleared, since it does nothing once grabby is null.
        if (other.CompareTag("GrabnStick"))
        {
            ReleaseSticky();
      
            grabby = null;
        }

        if (other.CompareTag("fakeTable"))
        {
            // Same order as the sticky case: release while fakeTable is still set, then forget it.
            ReleaseFakeTable();

            other.GetComponentInParent<S_FakeTable>().OnHandExit();
            fakeTable = null;
        }

        if (other.CompareTag("overTable"))
        {
            if (isRightHand)
            {
                rightOverTable = false;
            }
            if (!isRightHand)
            {
                leftOverTable = false;
            }
        }

        if (other.CompareTag("onTable"))
        {
            if (isRightHand)
            {
                rightOnTable = false;
            }
            if (!isRightHand)
            {
                leftOnTable = false;
            }
        }

        // Leaving the ceiling zone restores full speed and, if the hand holds anything, frees its
        // first child from its ceiling state. That child is assumed to carry S_Dragable.
        if (other.CompareTag("overCed"))
        {
            if (isRightHand)
            {
                rightOverCed = false;
                S_Hands.instance.speedR = 10;

                if (transform.childCount > 0)
                {

                    print("Hello?");
                    transform.GetChild(0).GetComponent<S_Dragable>().CedItemUnstuck();
                }

            }
            if (!isRightHand)
            {
                leftOverCed = false;
                S_Hands.instance.speedL = 10;


                if (transform.childCount > 0)
                {
                    print("Hello?");
                    transform.GetChild(0).GetComponent<S_Dragable>().CedItemUnstuck();
                }
            }
        }
    }



    /// <summary>
    /// The draggy and cedItem blocks are independent, so if both are set both items are parented to
    /// the hand and the grab sound plays twice. Neither field is cleared here; they are cleared
    /// when the item's collider leaves the hand's trigger.
    /// </summary>
    public void GrabDraggy()
    {
       
        //This Gameobject gets defined when hand enters OnTriiggerEnter2D
        if (draggy != null)
        {
            RuntimeManager.PlayOneShot(SFXGrab);
            if (isRightHand)
            {
                Debug.Log("Grabbing Draggy with right");

                //End that those crazy DOTweens bruh
                DOTween.Kill(draggy.transform);

                //Also tell the draggy script that it was grabbed
                draggy.GetComponent<S_Dragable>().thisWasGrabbed = true;

                //Make our draggy the child of the hand
                draggy.gameObject.transform.SetParent(this.transform);


                //ONLY FOR MAP
                if (draggy.GetComponent<S_Dragable>().isHorsePic)
                {
                    S_MinigameManager.instance.touchedHorsePic();
                }
            }

                
            else if (!isRightHand)
            {

                Debug.Log("Grabbing Draggy with left");

                //End that those crazy DOTweens bruh
                DOTween.Kill(draggy.transform);

                //Also tell the draggy script that it was grabbed
               draggy.GetComponent<S_Dragable>().thisWasGrabbed = true;

                //Make our draggy the child of the hand
                draggy.gameObject.transform.SetParent(this.transform);

                //ONLY FOR MAP
                if (draggy.GetComponent<S_Dragable>().isHorsePic)
                {
                    S_MinigameManager.instance.touchedHorsePic();
                }

            }


        }


        //Same but for Cieling items
        if (cedItem != null)
        {
            RuntimeManager.PlayOneShot(SFXGrab);
            if (isRightHand)
            {
                Debug.Log("Grabbing cedItem with right");

                //End that those crazy DOTweens bruh
                DOTween.Kill(cedItem.transform);

                //Also tell the draggy script that it was grabbed
                cedItem.GetComponent<S_Dragable>().thisWasGrabbed = true;

                //Make our draggy the child of the hand
                cedItem.gameObject.transform.SetParent(this.transform);

                //Make Hand slow
                S_Hands.instance.speedR = 2;

                // Releasing the item kills these shakes by their targets, this hand's tweener and
                // the item's, so the other hand's shake goes on.
                handTweener.transform.DOShakePosition(5, new Vector3(.05f, 0.03f, 0), 10, 50, false, false).SetLoops(-1, LoopType.Yoyo).SetId(1);
                cedItem.GetComponent<S_Dragable>().itemTweener.transform.DOShakePosition(5, new Vector3(.05f, 0.03f, 0), 10, 50, false, false).SetLoops(-1, LoopType.Yoyo).SetId(2);


            }


            else if (!isRightHand)
            {
                Debug.Log("Grabbing cedItem with left");

                //End that those crazy DOTweens bruh
                DOTween.Kill(cedItem.transform);

                //Also tell the draggy script that it was grabbed
                cedItem.GetComponent<S_Dragable>().thisWasGrabbed = true;

                //Make our draggy the child of the hand
                cedItem.gameObject.transform.SetParent(this.transform);

                //Make Hand slow
                S_Hands.instance.speedL = 2;

                handTweener.transform.DOShakePosition(5, new Vector3(.05f, 0.03f, 0), 10, 50, false, false).SetLoops(-1, LoopType.Yoyo).SetId(1);
                cedItem.GetComponent<S_Dragable>().itemTweener.transform.DOShakePosition(5, new Vector3(.05f, 0.03f, 0), 10, 50, false, false).SetLoops(-1, LoopType.Yoyo).SetId(2);

            }
        }
    }

    /// <summary>
    /// Decides how the held item comes down from the zone flags, then unparents every child.
    /// Example for the right hand with an ordinary open-hand release: rightOnTable false and
    /// rightOverTable true calls fallOnTable; rightOverTable false calls fallDown; rightOnTable
    /// true skips both falls, plays SFXPlaceItem and leaves the item where it is. thisWasGrabbed is
    /// cleared before each fall, so a second call does not make the item fall again.
    /// </summary>
    public void ReleaseDraggy()
    { 
        //only trigger this if the hand has a child
        if (transform.childCount == 0)
        {           
        return;
        }

        RuntimeManager.PlayOneShot(SFXLetGo);


        //if its a CielingItem, do DOTween
        if (this.transform.GetChild(0).GetComponent<S_Dragable>().isCedItem == true)

        {
            // All branches need the hand to be open, so a release while rClosed or lClosed is set
            // only plays the let-go sound and unparents.
            if (isRightHand && !handControls.rClosed && this.transform.GetChild(0).GetComponent<S_Dragable>().thisWasGrabbed == true && isRightHand && rightOverCed == true)
            {
                
                // Stops the looping shake tweens that GrabDraggy started on this hand and its
                // item. SetLoops(-1) never ends on its own, so without this they keep shaking.
                DOTween.Kill(handTweener.transform);
                DOTween.Kill(this.transform.GetChild(0).GetComponent<S_Dragable>().itemTweener.transform);
                // Release inside the zone restores the speed lowered to 2 in GrabDraggy.
                S_Hands.instance.speedR = 10;

                this.transform.GetChild(0).GetComponent<S_Dragable>().thisWasGrabbed = false;
                this.transform.GetChild(0).GetComponent<S_Dragable>().fallOnTable();
            }

            if (!isRightHand && !handControls.lClosed && this.transform.GetChild(0).GetComponentInParent<S_Dragable>().thisWasGrabbed == true && !isRightHand && leftOverCed == true)
            {

                DOTween.Kill(handTweener.transform);
                DOTween.Kill(this.transform.GetChild(0).GetComponent<S_Dragable>().itemTweener.transform);
                S_Hands.instance.speedL = 10;

                this.transform.GetChild(0).GetComponent<S_Dragable>().thisWasGrabbed = false;
                this.transform.GetChild(0).GetComponent<S_Dragable>().fallOnTable();


            }

        }

        //If we let go over table, fall on table
        if (isRightHand && !rightOnTable && !this.transform.GetChild(0).GetComponent<S_Dragable>().isCedItem && isRightHand && !handControls.rClosed && this.transform.GetChild(0).GetComponent<S_Dragable>().thisWasGrabbed == true)
        {
            if (isRightHand && rightOverTable == true)
            {
 
                this.transform.GetChild(0).GetComponent<S_Dragable>().thisWasGrabbed = false;
                this.transform.GetChild(0).GetComponent<S_Dragable>().fallOnTable();
            }

            if (isRightHand && !rightOverTable)
            {
          
                this.transform.GetChild(0).GetComponent<S_Dragable>().thisWasGrabbed = false;
                this.transform.GetChild(0).GetComponent<S_Dragable>().fallDown();
            }
        }

        if (!isRightHand && !leftOnTable && !this.transform.GetChild(0).GetComponent<S_Dragable>().isCedItem && !isRightHand && !handControls.lClosed && this.transform.GetChild(0).GetComponent<S_Dragable>().thisWasGrabbed == true)
        {
            if (!isRightHand && leftOverTable == true)
            {
             
                this.transform.GetChild(0).GetComponent<S_Dragable>().thisWasGrabbed = false;
                this.transform.GetChild(0).GetComponent<S_Dragable>().fallOnTable();
            }

            if (!isRightHand && !leftOverTable)
            {
               
                this.transform.GetChild(0).GetComponent<S_Dragable>().thisWasGrabbed = false;
                this.transform.GetChild(0).GetComponent<S_Dragable>().fallDown();
            }
        }


        // The place sound plays for an ordinary item released on the table, and the item is
        // detached in place without a fall call.
        if (isRightHand && rightOnTable && !handControls.rClosed && !this.transform.GetChild(0).GetComponent<S_Dragable>().isCedItem)
        {
            RuntimeManager.PlayOneShot(SFXPlaceItem);
        }

        if (!isRightHand && leftOnTable && !handControls.lClosed && !this.transform.GetChild(0).GetComponent<S_Dragable>().isCedItem)
        {
            RuntimeManager.PlayOneShot(SFXPlaceItem);
        }

        //Unparent items
        for (int i = transform.childCount; i > 0; --i)
        {
            //if its office utensils dont unparent them have them parented to office utensils
            if (transform.GetChild(i - 1).GetComponent<S_Dragable>().isOfficeUtensil == true)
            {
                transform.GetChild(i - 1).SetParent(officeUtensilsParent);
            }


            else
            {
                transform.GetChild(i - 1).SetParent(null);
            }
            



        }
    }


    /// <summary>
    /// Slows the hand to 1 and sets both this script's and S_Hands' grab flag. It also records the
    /// hand's height in handY.
    /// </summary>
    public void GrabFakeTable()
    {
        if (fakeTable != null)
        {
            RuntimeManager.PlayOneShot(SFXGrab);

            if (isRightHand)
            {
                S_Hands.instance.speedR = 1;
                rightGrabbed = true;
                handControls.rightGrabbed = true;
                handY = handControls.rightHand.transform.position.y;

            }
            else
            {
                S_Hands.instance.speedL = 1;
                leftGrabbed = true;
                handControls.leftGrabbed = true;
                handY = handControls.leftHand.transform.position.y;
            }

            // Takes the table only if it still sits under fakeTableParent, so a table already
            // reparented elsewhere, such as under the other hand, stays where it is.
            if (fakeTable.transform.parent.gameObject == fakeTableParent.gameObject)
            {
                fakeTable.transform.SetParent(this.transform);
            }

            
            
        }
    }

    /// <summary>
    /// Speed and grab flags are reset whenever a table is recorded, even if it was never taken. The
    /// let-go sound and reparenting happen only when this hand has any child.
    /// </summary>
    public void ReleaseFakeTable()
    {
        if (fakeTable != null)
        {
            if (isRightHand)
            {
                S_Hands.instance.speedR = 10;
                rightGrabbed = false;
                handControls.rightGrabbed = false;

            }
            else
            {
                S_Hands.instance.speedL = 10;
                leftGrabbed = false;
                handControls.leftGrabbed = false;
            }

            if (this.transform.childCount > 0)
            {
                RuntimeManager.PlayOneShot(SFXLetGo);
                fakeTable.transform.SetParent(fakeTableParent);
            }



            
            Debug.Log("Released Table");
        }
    }


    /// <summary>
    /// Parents the sticky object to the hand, records its x position in handX and starts a
    /// countdown. After tweenFallDurations seconds the countdown clears the S_Hands grab flag while
    /// the object stays parented until ReleaseSticky.
    /// </summary>
    public void GrabSticky()
    {
        if (grabby != null)
        {
            if (isRightHand)
            {
                rightGrabbed = true;
                handControls.rightGrabbed = true;
                handX = handControls.rightHand.transform.position.x;

                // Keeps the handle so a release before the countdown ends can stop it.
                rHandCor = StartCoroutine(CountdownRight(tweenFallDurations));

            }
            else
            {
                leftGrabbed = true;
                handControls.leftGrabbed = true;
                handX = handControls.leftHand.transform.position.x;

                lHandCor = StartCoroutine(CountdownLeft(tweenFallDurations));
            }
            grabby.transform.SetParent(this.transform);
        }
    }

    /// <summary>
    /// Stops the pending countdown and clears both grab flags. It then detaches the sticky object
    /// to the scene root.
    /// </summary>
    public void ReleaseSticky()
    {
        if (grabby != null)
        {
            if (isRightHand)
            {
                rightGrabbed = false;
                handControls.rightGrabbed = false;
                if (rHandCor != null)
                { StopCoroutine(rHandCor); }

            }
            else
            {
                leftGrabbed = false;
                handControls.leftGrabbed = false;
                if (lHandCor != null)
                { StopCoroutine(lHandCor); }
            }
            grabby.transform.SetParent(null);
            Debug.Log("Release Wall");
        }
    }




    /// <summary>
    /// Example: with tweenFallDurations at 2, handControls.rightGrabbed becomes false two seconds
    /// after GrabSticky. This script's rightGrabbed stays true until ReleaseSticky runs.
    /// </summary>
    public IEnumerator CountdownRight(float seconds)
    {
        yield return new WaitForSeconds(seconds);

                    handControls.rightGrabbed = false;
    }

    /// <summary>
    /// Left-hand counterpart of CountdownRight; it clears only handControls.leftGrabbed.
    /// </summary>
    public IEnumerator CountdownLeft(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        handControls.leftGrabbed = false;
    }



}
