using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as the Input System generates them: one map, PlayerOnGame, with
/// MovePlayer (W/S/A/D as a 2D vector), Jump (Space) and Function (E).
/// </summary>
public class GameControllers
{
    public PlayerOnGameActions PlayerOnGame { get; } = new PlayerOnGameActions();

    public void Enable()
    {
        PlayerOnGame.MovePlayer.Enable();
        PlayerOnGame.Jump.Enable();
        PlayerOnGame.Function.Enable();
    }

    public void Disable()
    {
        PlayerOnGame.MovePlayer.Disable();
        PlayerOnGame.Jump.Disable();
        PlayerOnGame.Function.Disable();
    }

    public class PlayerOnGameActions
    {
        public InputAction MovePlayer { get; } = new InputAction("MovePlayer");
        public InputAction Jump { get; } = new InputAction("Jump", binding: "<Keyboard>/space");
        public InputAction Function { get; } = new InputAction("Function", binding: "<Keyboard>/e");

        public PlayerOnGameActions()
        {
            MovePlayer.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
        }
    }
}
