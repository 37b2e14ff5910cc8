using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions: one map, Hands, with a stick and a trigger for each hand and the
/// dialogue's Continue button.
/// </summary>
public class RightHandControls
{
    public HandsActions Hands { get; } = new HandsActions();

    public class HandsActions
    {
        public InputAction MoveRight { get; } = new InputAction("MoveRight", "<Gamepad>/rightStick");
        public InputAction MoveLeft { get; } = new InputAction("MoveLeft", "<Gamepad>/leftStick");
        public InputAction GrabRight { get; } = new InputAction("GrabRight", "<Gamepad>/rightTrigger");
        public InputAction GrabLeft { get; } = new InputAction("GrabLeft", "<Gamepad>/leftTrigger");
        public InputAction Continue { get; } = new InputAction("Continue", "<Gamepad>/buttonWest");
    }

    public void Enable()
    {
        Hands.MoveRight.Enable();
        Hands.MoveLeft.Enable();
        Hands.GrabRight.Enable();
        Hands.GrabLeft.Enable();
        Hands.Continue.Enable();
    }
}
