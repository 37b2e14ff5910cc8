using UnityEngine;
using DG.Tweening;

/// <summary>
/// An item the hands can carry. Its hand-detection collider is a child tagged "Dragable"; the
/// collider on the item itself meets the table and respawn triggers.
/// </summary>
public class S_Dragable : MonoBehaviour
{
    [Header("What kind of item is this?")]
    public bool isCedItem;
    public bool isHorsePic;
    public bool isOfficeUtensil;
    [HideInInspector] public bool thisWasGrabbed;

    [Header("For when we tween the item around")]
    public GameObject itemTweener;
    [SerializeField] private Vector3 hoverPunch = new Vector3(0.1f, 0.1f, 0f);
    [SerializeField] private float hoverSpeed = 0.2f;

    [Header("Falling")]
    [SerializeField] private float floorHeight = -4.5f;
    [SerializeField] private float tableHeight = -1f;
    [SerializeField] private float tweenFallDuration = 0.5f;

    private Vector3 startPosition;

    private void Start()
    {
        startPosition = transform.position;
    }

    public void OnHandEnter()
    {
        itemTweener.transform.DOPunchScale(hoverPunch, hoverSpeed, 0, 0);
    }

    public void OnHandExit()
    {
        itemTweener.transform.DOPunchScale(hoverPunch, hoverSpeed, 0, 0);
    }

    public void fallDown()
    {
        transform.DOMoveY(floorHeight, tweenFallDuration).SetEase(Ease.InSine);
        S_MinigameManager.instance.fallCount++;
    }

    public void fallOnTable()
    {
        transform.DOMoveY(tableHeight, tweenFallDuration).SetEase(Ease.InSine);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isOfficeUtensil)
        {
            return;
        }
        if (other.CompareTag("onTable"))
        {
            S_MinigameManager.instance.utensilsOnTableCount++;
        }
        // A utensil that misses the table goes back to where it stood.
        if (other.CompareTag("Respawn"))
        {
            DOTween.Kill(transform);
            transform.position = startPosition;
            S_MinigameManager.instance.respawnCount++;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (isOfficeUtensil && other.CompareTag("onTable"))
        {
            S_MinigameManager.instance.utensilsOnTableCount--;
        }
    }

    /// <summary>
    /// Pulled out of Ced: the item counts as freed, stops shaking and from now on drops like any
    /// other item when it is let go.
    /// </summary>
    public void CedItemUnstuck()
    {
        if (!isCedItem)
        {
            return;
        }
        S_MinigameManager.instance.cedItemCount++;
        DOTween.Kill(transform.parent.GetComponent<S_HandCollision>().handTweener.transform);
        DOTween.Kill(itemTweener.transform);
        isCedItem = false;
    }

    public void TweenIn()
    {
        gameObject.SetActive(true);
        itemTweener.transform.localScale = Vector3.zero;
        itemTweener.transform.DOScale(1f, hoverSpeed).SetEase(Ease.OutBack);
    }
}
