// Stand-in for the Cinemachine package (the camera): an impulse source records each impulse.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineImpulseSource : MonoBehaviour
    {
        public readonly List<float> impulses = new List<float>();

        public void GenerateImpulse(float force) => impulses.Add(force);
    }
}
