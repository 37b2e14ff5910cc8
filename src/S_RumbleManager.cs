/*
 * Keeps one S_RumbleManager in a static instance and drives the current gamepad's two motors from
 * a coroutine: it sets their speeds, waits the given seconds, then sets both to zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Runs the gamepad's motors for a while. A new pulse replaces one that is still running.
/// </summary>
public class S_RumbleManager : MonoBehaviour
{
    public static S_RumbleManager instance;

    private Coroutine rumble;

    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("Bitch there's two RumbleManagers in the scene I can't handle that");
        }
        instance = this;
    }

    public void RumblePulse(float lowFrequency, float highFrequency, float duration)
    {
        if (rumble != null)
        {
            // Without this stop, the older pulse's pending zeroing would cut the new one short.
            StopCoroutine(rumble);
        }
        rumble = StartCoroutine(Pulse(lowFrequency, highFrequency, duration));
    }

    private IEnumerator Pulse(float lowFrequency, float highFrequency, float duration)
    {
        Gamepad.current.SetMotorSpeeds(lowFrequency, highFrequency);
        yield return new WaitForSeconds(duration);
        Gamepad.current.SetMotorSpeeds(0f, 0f);
    }
}
