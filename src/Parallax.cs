/*
 * Each frame, this moves its object sideways by a percentage of how far the player is from the
 * object's starting x, keeping the starting height and the current depth.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    [SerializeField]
    Transform player = default;

    [SerializeField]
    float parallaxStrengthX = default;

    [SerializeField]
    float parallaxStrengthY = default;

    [SerializeField]
    float parallaxBoostY = default;

    Vector3 initialPosition = Vector3.zero;

    Vector3 initialScale = Vector3.one;

    void Start()
    {
        initialPosition = transform.position;
        initialScale = transform.localScale;
    }

    void Update()
    {
        // For example, with strength 50 and the player 10 units right of the start, this gives -5,
        // so the object ends up 5 units right of its start.
        float parallaxMoveX = (initialPosition.x - player.position.x) * (parallaxStrengthX / 100f);
        transform.position = new Vector3(initialPosition.x -parallaxMoveX, initialPosition.y, transform.position.z);
    }
}
