using UnityEngine;

/// <summary>
/// This script is used to follow player for camera
/// script is attached to the camera.
/// </summary>
public class CamFollowSimple : MonoBehaviour
{
    public static CamFollowSimple Instance;

    //reference of camera
    Camera thisCam;

    //Reference to player's transform
    public Transform player;

    public bool isLost;

    // speed at which the camera moves toward the player
    [SerializeField]
    float distance;

    [SerializeField]
    public Vector3 offset;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        thisCam = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        // if player is not assigned, script will not run
        if (player == null)
        {
            return;
        }

        // MoveTowards moves at most distance × deltaTime per frame, so distance acts as units per
        // second. The camera never overshoots the target.
        transform.position = Vector3.MoveTowards(transform.position, player.position + offset,
                                                 Time.deltaTime * distance);


    }

    /// <summary>
    /// This method is use to change offset z axis of camera
    /// </summary>
    /// <param name="val"></param>
    public void SetOffsetZ(float val)
    {
        // Only z changes, and x and y of the offset keep their values.
        offset.z = val;
    }
}
