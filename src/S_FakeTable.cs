using UnityEngine;
using DG.Tweening;

/// <summary>
/// The table of hug 2. It swells a little when a hand comes over it or leaves it, and when it is
/// dragged into one of the fake table triggers, the assistant comes to help.
/// </summary>
public class S_FakeTable : MonoBehaviour
{
    [SerializeField] private GameObject fakeTableSprite;
    [SerializeField] private Vector3 hoverPunch = new Vector3(0.05f, 0.05f, 0f);
    [SerializeField] private float hoverSpeed = 0.2f;
    [SerializeField] private GameObject fakeTableTriggers;

    public void OnHandEnter()
    {
        fakeTableSprite.transform.DOPunchScale(hoverPunch, hoverSpeed, 0, 0);
    }

    public void OnHandExit()
    {
        fakeTableSprite.transform.DOPunchScale(hoverPunch, hoverSpeed, 0, 0);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.IsChildOf(fakeTableTriggers.transform))
        {
            S_MinigameManager.instance.AssistantHelps();
        }
    }
}
