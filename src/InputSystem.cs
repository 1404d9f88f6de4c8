/*
 * Holds input state: an InputActions object, a movement vector and three button flags. Each is
 * exposed through a plain property that reads or writes its field.
 */
using UnityEngine;

[System.Serializable]
public class InputSystem
{
    [SerializeField] private InputActions inputActions;
    [SerializeField] private Vector2 move;
    [SerializeField] private bool runPressed;
    [SerializeField] private bool interactPressed;
    [SerializeField] private bool submitPressed;

    #region Getters/Setters
    public InputActions InputActions { get { return inputActions; } set { inputActions = value; } }
    /// <summary>
    /// Vector2 is a struct, so Move returns a copy. Assigning to Move.x through the property does
    /// not compile; assign a whole new Vector2 instead.
    /// </summary>
    public Vector2 Move {  get { return move; } set { move = value; } }
    public bool RunPressed { get { return runPressed; } set { runPressed = value; } }
    public bool InteractPressed { get { return interactPressed; } set { interactPressed = value; } }
    public bool SubmitPressed { get { return submitPressed; } set { submitPressed = value; } }
    #endregion
}
