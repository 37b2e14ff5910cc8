using UnityEngine;

/// <summary>
/// A dialogue object: when it first becomes active, its story starts playing.
/// </summary>
public class S_DialogueTrigger : MonoBehaviour
{
    [SerializeField] private TextAsset inkFile;

    private void Start()
    {
        S_DialogueManager.GetInstance().EnterDialogue(inkFile);
    }
}
