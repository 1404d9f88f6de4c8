using UnityEngine;

/// <summary>
/// PlayerManager
///
/// Manage Player.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// GameManager
    ///
    /// Cache GameManager.
    /// </summary>
    [SerializeField]
    private GameManager gameManager = default;

    /// <summary>
    /// demoEndObject
    ///
    /// Trigger to check demo end.
    /// </summary>
    [SerializeField]
    private GameObject demoEndObject = default;

    /// <summary>
    /// dialogueBathroomObject
    ///
    /// Trigger to check dialogue.
    /// </summary>
    [SerializeField]
    private GameObject dialogueBathroomObject = default;

    /// <summary>
    /// dialogueToasterObject
    ///
    /// Trigger to check dialogue.
    /// </summary>
    [SerializeField]
    private GameObject dialogueToasterObject = default;

    /// <summary>
    /// dialogueAnyObject
    ///
    /// Trigger to check dialogue.
    /// </summary>
    [SerializeField]
    private GameObject dialogueAnyObject = default;

    /// <summary>
    /// dialogueClarisseObject
    ///
    /// Trigger to check dialogue.
    /// </summary>
    [SerializeField]
    private GameObject dialogueClarisseObject = default;

    /// <summary>
    /// dialogueLisaObject
    ///
    /// Trigger to check dialogue.
    /// </summary>
    [SerializeField]
    private GameObject dialogueLisaObject = default;

    /// <summary>
    /// dialogueRobertoObject
    ///
    /// Trigger to check dialogue.
    /// </summary>
    [SerializeField]
    private GameObject dialogueRobertoObject = default;

    /// <summary>
    /// dialogueVictorObject
    ///
    /// Trigger to check dialogue.
    /// </summary>
    [SerializeField]
    private GameObject dialogueVictorObject = default;

    /// <summary>
    /// animatorPlayer
    ///
    /// Animator for player.
    /// </summary>
    [SerializeField]
    public Animator animatorPlayer;

    /// <summary>
    /// moveSpeed
    ///
    /// Movement speed of player.
    /// </summary>
    [SerializeField]
    private float moveSpeed = 1000f;

    /// <summary>
    /// runSpeed
    ///
    /// RUN speed of player.
    /// </summary>
    [SerializeField]
    private float runSpeed = 0.5f;

    /// <summary>
    /// rigidbody2D
    ///
    /// Rigidbody2D for player.
    /// </summary>
    [SerializeField]
    private Rigidbody2D rigidbody2D;

    /// <summary>
    /// playerCanMove
    ///
    /// Check if player can move.
    /// </summary>
    [SerializeField]
    private bool playerCanMove = default;

    /// <summary>
    /// playerIsMoving
    ///
    /// Check if player has input.
    /// </summary>
    [SerializeField]
    private bool playerIsMoving = default;

    /// <summary>
    /// playerIsRunning
    ///
    /// Check if player is running.
    /// </summary>
    [SerializeField]
    private bool playerIsRunning = default;

    /// <summary>
    /// playerIsCollided
    ///
    /// Check if player is collided.
    /// </summary>
    [SerializeField]
    private bool playerIsCollided = default;

    /// <summary>
    /// playerIsTriggered
    ///
    /// Check if player is triggered.
    /// </summary>
    [SerializeField]
    private bool playerIsTriggered = default;

    /// <summary>
    /// Room-change flags: each is set in OnTriggerStay2D while the player is inside the matching
    /// SceneSystem trigger and cleared in OnTriggerExit2D for that same object. Other components
    /// read them through the properties below.
    /// </summary>
    [SerializeField]
    private bool toRoom = default;

    [SerializeField]
    private bool toKitchen = default;

    [SerializeField]
    private bool toCorridor = default;

    [SerializeField]
    private bool toElevator = default;

    [SerializeField]
    private bool toStreet = default;

    [SerializeField]
    private bool toStation = default;

    [SerializeField]
    private bool toTrain = default;

    [SerializeField]
    private bool dialogueTest = default;

    /// <summary>
    /// Dialogue flags are set while the player stands in the matching dialogue trigger object
    /// assigned above.
    /// </summary>
    [SerializeField]
    private bool dialogueAny = default;

    [SerializeField]
    private bool dialogueBathroom = default;

    [SerializeField]
    private bool dialogueClarisse = default;

    [SerializeField]
    private bool dialogueCloset = default;

    [SerializeField]
    private bool dialogueLisa = default;

    [SerializeField]
    private bool dialogueRoberto = default;

    [SerializeField]
    private bool dialogueToaster = default;

    [SerializeField]
    private bool dialogueVictor = default;

    /// <summary>
    /// Set while inside demoEndObject and cleared on leaving it; read through DemoEnd.
    /// </summary>
    [SerializeField]
    private bool demoEnd = default;

    /// <summary>
    /// PlayerCanMove
    ///
    /// Read, Write: Check if player can move.
    /// </summary>
    public bool PlayerCanMove
    {
        get
        {
            return playerCanMove;
        }

        set
        {
            playerCanMove = value;
        }
    }

    /// <summary>
    /// ToRoom
    ///
    /// Read Only: Check if player triggered toRoom.
    /// </summary>
    public bool ToRoom
    {
        get
        {
            return toRoom;
        }
    }

    /// <summary>
    /// ToKitchen
    ///
    /// Read Only: Check if player triggered toKitchen.
    /// </summary>
    public bool ToKitchen
    {
        get
        {
            return toKitchen;
        }
    }

    /// <summary>
    /// ToCorridor
    ///
    /// Read Only: Check if player triggered toCorridor.
    /// </summary>
    public bool ToCorridor
    {
        get
        {
            return toCorridor;
        }
    }

    /// <summary>
    /// ToElevator
    ///
    /// Read Only: Check if player triggered toElevator.
    /// </summary>
    public bool ToElevator
    {
        get
        {
            return toElevator;
        }
    }

    /// <summary>
    /// ToStreet
    ///
    /// Read Only: Check if player triggered toStreet.
    /// </summary>
    public bool ToStreet
    {
        get
        {
            return toStreet;
        }
    }

    /// <summary>
    /// ToStation
    ///
    /// Read Only: Check if player triggered toStation.
    /// </summary>
    public bool ToStation
    {
        get
        {
            return toStation;
        }
    }

    /// <summary>
    /// ToTrain
    ///
    /// Read Only: Check if player triggered toTrain.
    /// </summary>
    public bool ToTrain
    {
        get
        {
            return toTrain;
        }
    }

    /// <summary>
    /// DemoEnd
    ///
    /// Read Only: Check if player triggered demoEnd.
    /// </summary>
    public bool DemoEnd
    {
        get
        {
            return demoEnd;
        }
    }

    /// <summary>
    /// DialogueAny
    ///
    /// Read Only: Check if player triggered DialogueAny.
    /// </summary>
    public bool DialogueAny
    {
        get
        {
            return dialogueAny;
        }
    }

    /// <summary>
    /// DialogueBathroom
    ///
    /// Read Only: Check if player triggered dialogueBathroom.
    /// </summary>
    public bool DialogueBathroom
    {
        get
        {
            return dialogueBathroom;
        }
    }

    /// <summary>
    /// DialogueClarisse
    ///
    /// Read Only: Check if player triggered dialogueClarisse.
    /// </summary>
    public bool DialogueClarisse
    {
        get
        {
            return dialogueClarisse;
        }
    }

    /// <summary>
    /// DialogueCloset
    ///
    /// Read Only: Check if player triggered dialogueCloset.
    /// </summary>
    public bool DialogueCloset
    {
        get
        {
            return dialogueCloset;
        }
    }

    /// <summary>
    /// DialogueLisa
    ///
    /// Read Only: Check if player triggered dialogueLisa.
    /// </summary>
    public bool DialogueLisa
    {
        get
        {
            return dialogueLisa;
        }
    }

    /// <summary>
    /// DialogueRoberto
    ///
    /// Read Only: Check if player triggered dialogueRoberto.
    /// </summary>
    public bool DialogueRoberto
    {
        get
        {
            return dialogueRoberto;
        }
    }

    /// <summary>
    /// DialogueVictor
    ///
    /// Read Only: Check if player triggered dialogueVictor.
    /// </summary>
    public bool DialogueVictor
    {
        get
        {
            return dialogueVictor;
        }
    }

    /// <summary>
    /// DemoEndObject
    ///
    /// Read, Write : check demoEndObject
    /// </summary>
    public GameObject DemoEndObject
    {
        get
        {
            return demoEndObject;
        }

        // Other components can swap the end trigger at runtime; the comparison in OnTriggerStay2D
        // is by reference, so only the object assigned here counts.
        set
        {
            demoEndObject = value;
        }
    }

    /// <summary>
    /// Awake
    ///
    /// Called on initialization.
    /// </summary>
    private void Awake()
    {
        // The component on this GameObject replaces any Rigidbody2D assigned in the Inspector.
        rigidbody2D = GetComponent<Rigidbody2D>();

        if (rigidbody2D == null)
        {
            Debug.LogError("Rigidbody2D is null!");
        }
    }

    /// <summary>
    /// Start
    ///
    /// Called when the script is being set up.
    /// </summary>
    private void Start()
    {
        // Movement starts enabled; other components lock and unlock it through PlayerCanMove.
        playerCanMove = true;
        playerIsTriggered = false;
    }

    /// <summary>
    /// Update
    ///
    /// Called every frame.
    /// </summary>
    private void Update()
    {
        // Animator parameters follow input every rendered frame.
        UpdateAnimation();
    }

    /// <summary>
    /// FixedUpdate
    ///
    /// Called every physics tick.
    /// </summary>
    private void FixedUpdate()
    {
        // Velocity is set on the physics tick, so it is applied once per simulation step rather
        // than once per rendered frame.
        UpdateMove();
    }

    /// <summary>
    /// UpdateAnimation
    ///
    /// Update player's animation state.
    /// </summary>
    /// <remarks>
    /// Using inputSystem.
    /// </remarks>
    private void UpdateAnimation()
    {
        // While movement is locked or playerIsCollided is set, no parameter is written and the
        // animator keeps its last values.
        if (playerCanMove == true && playerIsCollided == false)
        {
            // Squared length of the move input, so 0 means no input; an input of (0.6, 0.8) gives
            // 1.
            animatorPlayer.SetFloat("Speed", gameManager.InputSystem.Move.sqrMagnitude);
            // Axes are scaled by runSpeed: an x of 1 gives 0.5 walking and 1 running. runSpeed
            // still holds the value chosen on the previous frame, because the run check below
            // comes after.
            animatorPlayer.SetFloat("AxisX", gameManager.InputSystem.Move.x * runSpeed);
            animatorPlayer.SetFloat("AxisY", gameManager.InputSystem.Move.y * runSpeed);

            // runSpeed is 1 while running and 0.5 while walking; UpdateMove uses it as a velocity
            // multiplier too.
            if (gameManager.InputSystem.RunPressed == true)
            {
                runSpeed = 1f;
                playerIsRunning = true;
            }
            else
            {
                runSpeed = 0.5f;
                playerIsRunning = false;
            }

            // Any non-zero input, however small, counts as moving.
            if (gameManager.InputSystem.Move.sqrMagnitude > 0)
            {
                playerIsMoving = true;
            }
            else
            {
                playerIsMoving = false;
            }

            // Vertical input is checked before horizontal, so up-left faces up (0) and down-right
            // faces down (2). With no input no branch matches and Idle keeps the last facing.
            if (gameManager.InputSystem.Move.y > 0)
            {
                // Up
                animatorPlayer.SetFloat("Idle", 0f);
            }
            else if (gameManager.InputSystem.Move.x < 0)
            {
                // Left
                animatorPlayer.SetFloat("Idle", 1f);
            }
            else if (gameManager.InputSystem.Move.y < 0)
            {
                // Down
                animatorPlayer.SetFloat("Idle", 2f);
            }
            else if (gameManager.InputSystem.Move.x > 0)
            {
                // Right
                animatorPlayer.SetFloat("Idle", 3f);
            }
        }
    }

    /// <summary>
    /// UpdateMove
    ///
    /// Update player's movement.
    /// </summary>
    /// <remarks>
    /// Use rigidbody2D.
    /// </remarks>
    private void UpdateMove()
    {
        if (playerCanMove == true)
        {
            // Input is normalized so diagonals are not faster; speed is moveSpeed × runSpeed, e.g.
            // 1000 × 0.5 = 500 units per second walking and 1000 running.
            rigidbody2D.velocity = (gameManager.InputSystem.Move.normalized * moveSpeed) * runSpeed;
        }
        else
        {
            // A locked player stops where it stands, whatever its last velocity.
            rigidbody2D.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// OnColliderEnter2D
    ///
    /// Called when collider.
    /// </summary>
    /// <param name="other">Collider.</param>
    private void OnColliderEnter2D(Collider2D other)
    {
    }

    /// <summary>
    /// OnTriggerEnter2D
    ///
    /// Called when trigger.
    /// </summary>
    /// <param name="other">Collider.</param>
    private void OnTriggerEnter2D(Collider2D other)
    {
    }

    /// <summary>
    /// OnTriggerStay2D
    ///
    /// Called when trigger.
    /// </summary>
    /// <param name="other">Collider.</param>
    private void OnTriggerStay2D(Collider2D other)
    {
        GameObject gameObject = other.gameObject;
        // Objects on the IgnoreTrigger layer neither highlight nor set any flag. If that layer
        // does not exist, NameToLayer returns -1, no object matches it and every trigger counts.
        if (other.gameObject.layer != LayerMask.NameToLayer("IgnoreTrigger"))
        {
            // playerIsTriggered latches on the first trigger the player stays in. Until
            // OnTriggerExit2D clears it, other overlapping triggers are ignored.
            if (playerIsTriggered == false)
            {
                playerIsTriggered = true;

                // The object's Animator, if any, gets "Interactable" to show the highlight;
                // objects without one are still checked against every flag.
                Animator animator = other.gameObject.GetComponent<Animator>();

                if (animator != null)
                {
                    animator.SetBool("Interactable", true);
                }

                if (gameObject == gameManager.SceneSystem.ToRoomObject)
                {
                    // Each check below is independent, so an object assigned to several fields
                    // sets every matching flag.
                    toRoom = true;
                }

                if (gameObject == gameManager.SceneSystem.ToKitchenObject)
                {
                    toKitchen = true;
                }

                if (gameObject == gameManager.SceneSystem.ToCorridorObject)
                {
                    toCorridor = true;
                }

                if (gameObject == gameManager.SceneSystem.ToElevatorObject)
                {
                    toElevator = true;
                }

                if (gameObject == gameManager.SceneSystem.ToStreetObject)
                {
                    toStreet = true;
                }

                if (gameObject == gameManager.SceneSystem.ToStationObject)
                {
                    toStation = true;
                }

                if (gameObject == gameManager.SceneSystem.ToTrainObject)
                {
                    toTrain = true;
                }

                // A null field never matches, since the entering collider always has a GameObject.
                if (gameObject == demoEndObject)
                {
                    demoEnd = true;
                }

                if (gameObject == dialogueAnyObject)
                {
                    dialogueAny = true;
                }

                if (gameObject == dialogueBathroomObject)
                {
                    dialogueBathroom = true;
                }

                if (gameObject == dialogueClarisseObject)
                {
                    dialogueClarisse = true;
                }

                if (gameObject == dialogueLisaObject)
                {
                    dialogueLisa = true;
                }

                if (gameObject == dialogueRobertoObject)
                {
                    dialogueRoberto = true;
                }

                if (gameObject == dialogueToasterObject)
                {
                    dialogueToaster = true;
                }

                if (gameObject == dialogueVictorObject)
                {
                    dialogueVictor = true;
                }
            }
        }
    }

    /// <summary>
    /// OnTriggerExit2D
    ///
    /// Called when exit trigger range.
    /// </summary>
    /// <param name="other">Collider.</param>
    private void OnTriggerExit2D(Collider2D other)
    {
        GameObject gameObject = other.gameObject;
        // The Animator is looked up before the latch check, but "Interactable" is cleared only
        // when the latch was set.
        Animator animator = other.gameObject.GetComponent<Animator>();

        // Leaving any trigger clears the latch, whichever object set it. On the next physics step
        // OnTriggerStay2D can latch again on a trigger that still overlaps.
        if (playerIsTriggered == true)
        {
            playerIsTriggered = false;

            if (animator != null)
            {
                animator.SetBool("Interactable", false);
            }

            if (gameObject == gameManager.SceneSystem.ToRoomObject)
            {
                toRoom = false;
            }

            if (gameObject == gameManager.SceneSystem.ToKitchenObject)
            {
                toKitchen = false;
            }

            if (gameObject == gameManager.SceneSystem.ToCorridorObject)
            {
                toCorridor = false;
            }

            if (gameObject == gameManager.SceneSystem.ToElevatorObject)
            {
                toElevator = false;
            }

            if (gameObject == gameManager.SceneSystem.ToStreetObject)
            {
                toStreet = false;
            }

            if (gameObject == gameManager.SceneSystem.ToStationObject)
            {
                toStation = false;
            }

            if (gameObject == gameManager.SceneSystem.ToTrainObject)
            {
                toTrain = false;
            }

            if (gameObject == demoEndObject)
            {
                demoEnd = false;
            }

            if (gameObject == dialogueBathroomObject)
            {
                dialogueBathroom = false;
            }

            if (gameObject == dialogueAnyObject)
            {
                dialogueAny = false;
            }

            if (gameObject == dialogueClarisseObject)
            {
                dialogueClarisse = false;
            }

            if (gameObject == dialogueLisaObject)
            {
                dialogueLisa = false;
            }

            if (gameObject == dialogueRobertoObject)
            {
                dialogueRoberto = false;
            }

            if (gameObject == dialogueToasterObject)
            {
                dialogueToaster = false;
            }

            if (gameObject == dialogueVictorObject)
            {
                dialogueVictor = false;
            }
        }
    }
}
