// Stand-in for the Input System package and the gamepad device. The host sets the value of a
// control; Engine.Step samples every control once at the start of each frame, and actions read the
// sampled values of the control their binding path names.
namespace UnityEngine.InputSystem
{
    public class ButtonControl
    {
        public float value;
        internal float current, previous;
    }

    public class StickControl
    {
        public Vector2 value;
        internal Vector2 current;
    }

    public class Gamepad
    {
        public static Gamepad current = new Gamepad();

        public readonly StickControl leftStick = new StickControl(), rightStick = new StickControl();
        public readonly ButtonControl leftTrigger = new ButtonControl(), rightTrigger = new ButtonControl(), buttonWest = new ButtonControl();

        /// <summary>The motor speeds last set.</summary>
        public float lowFrequency, highFrequency;

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            this.lowFrequency = lowFrequency;
            this.highFrequency = highFrequency;
        }

        internal void Sample()
        {
            leftStick.current = leftStick.value;
            rightStick.current = rightStick.value;
            foreach (ButtonControl b in new[] { leftTrigger, rightTrigger, buttonWest })
            {
                b.previous = b.current;
                b.current = b.value;
            }
        }
    }

    public class InputAction
    {
        private const float pressPoint = 0.5f;
        private readonly string control;
        private bool enabled;

        /// <param name="binding">A gamepad control path such as "&lt;Gamepad&gt;/rightStick".</param>
        public InputAction(string name, string binding)
        {
            control = binding.Substring(binding.IndexOf('/') + 1);
        }

        public void Enable() => enabled = true;

        private object Control() => typeof(Gamepad).GetField(control).GetValue(Gamepad.current);

        public T ReadValue<T>() where T : struct
        {
            if (!enabled)
            {
                return default;
            }
            object c = Control();
            return (T)(c is StickControl stick ? stick.current : (object)((ButtonControl)c).current);
        }

        public bool IsPressed() => enabled && ((ButtonControl)Control()).current >= pressPoint;

        public bool WasPressedThisFrame() => IsPressed() && ((ButtonControl)Control()).previous < pressPoint;

        public bool WasReleasedThisFrame() => enabled && !IsPressed() && ((ButtonControl)Control()).previous >= pressPoint;
    }
}
