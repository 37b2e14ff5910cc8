using UnityEngine;

/// <summary>
/// A hazard, tagged "Damage". Each touch of a hand counts one hit and plays that hand's hurt state.
/// </summary>
public class S_Damage : MonoBehaviour
{
    [Header("Hand Animators")]
    [SerializeField] private Animator rightHandAnimator;
    [SerializeField] private Animator leftHandAnimator;

    public void OuchR()
    {
        S_MinigameManager.instance.gotSpiked++;
        rightHandAnimator.Play("Hurt");
    }

    public void OuchL()
    {
        S_MinigameManager.instance.gotSpiked++;
        leftHandAnimator.Play("Hurt");
    }
}
