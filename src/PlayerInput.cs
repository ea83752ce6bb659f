/*
 * Builds the project's input actions in code as two maps, Menu and Player, each wrapped in a class
 * whose constructor creates its actions and keyboard bindings. A new PlayerInput creates both maps
 * but enables neither, so its owner turns on the map it needs, as PlayerController does with
 * Player in OnEnable. Escape is bound to both Menu's Return and Player's PauseToggle, so with both
 * maps on, one press triggers both.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, as the Input System's generated class holds them: the Menu map for
/// menus and the Player map for play.
/// </summary>
public class PlayerInput
{
    public class MenuActions
    {
        /// <summary>
        /// Each instance owns its own map, so separate PlayerInput objects are enabled
        /// independently.
        /// </summary>
        private InputActionMap map = new InputActionMap("Menu");
        public InputAction Up, Down, Left, Right, Enter, Return;

        public MenuActions()
        {
            // Every direction answers to both WASD and the arrow keys.
            Up = map.AddAction("Up");
            Up.AddBinding("<Keyboard>/w");
            Up.AddBinding("<Keyboard>/upArrow");
            Down = map.AddAction("Down");
            Down.AddBinding("<Keyboard>/s");
            Down.AddBinding("<Keyboard>/downArrow");
            Left = map.AddAction("Left");
            Left.AddBinding("<Keyboard>/a");
            Left.AddBinding("<Keyboard>/leftArrow");
            Right = map.AddAction("Right");
            Right.AddBinding("<Keyboard>/d");
            Right.AddBinding("<Keyboard>/rightArrow");
            Enter = map.AddAction("Enter");
            Enter.AddBinding("<Keyboard>/enter");
            Return = map.AddAction("Return");
            Return.AddBinding("<Keyboard>/escape");
            Return.AddBinding("<Keyboard>/backspace");
        }

        public void Enable() { map.Enable(); }
        public void Disable() { map.Disable(); }
    }

    public class PlayerActions
    {
        private InputActionMap map = new InputActionMap("Player");
        public InputAction Move, Pickup, Use, PauseToggle, Sprint, RotateMirror;

        public PlayerActions()
        {
            Move = map.AddAction("Move");
            // Move has two 2D vector composites, WASD and the arrows; W alone gives (0, 1), and W
            // with D gives a normalized diagonal.
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s").With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow").With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow");
            Pickup = map.AddAction("Pickup");
            Pickup.AddBinding("<Keyboard>/leftCtrl");
            Use = map.AddAction("Use");
            Use.AddBinding("<Keyboard>/space");
            PauseToggle = map.AddAction("PauseToggle");
            PauseToggle.AddBinding("<Keyboard>/escape");
            Sprint = map.AddAction("Sprint");
            Sprint.AddBinding("<Keyboard>/leftShift");
            RotateMirror = map.AddAction("RotateMirror");
            // RotateMirror reads as a float: Q alone gives -1, E alone gives +1, and both or
            // neither give 0.
            RotateMirror.AddCompositeBinding("1DAxis").With("Negative", "<Keyboard>/q").With("Positive", "<Keyboard>/e");
        }

        public void Enable() { map.Enable(); }
        public void Disable() { map.Disable(); }
    }

    public MenuActions Menu = new MenuActions();
    public PlayerActions Player = new PlayerActions();

    public void Enable()
    {
        Menu.Enable();
        Player.Enable();
    }

    public void Disable()
    {
        Menu.Disable();
        Player.Disable();
    }
}
