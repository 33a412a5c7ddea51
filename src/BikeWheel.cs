using UnityEngine;

/// <summary>
/// This script is used to rotate bike wheels
/// </summary>
public class BikeWheel : MonoBehaviour
{
    /// <summary>
    /// Direction of rotation
    /// </summary>
    public enum RotationDirection
    {
        _forward,
        side,
        up
    }

    // store the reference of player
    [SerializeField]
    BikeControl _player;

    // direction of the wheel rotation
    public RotationDirection _dir;

    // speed of rotaton
    public float _speed = 30f;

    void Start ()
    {
        // Copies the bike held in BikeControl.Instance at Start.
        _player =BikeControl.Instance;
	}
	/// <summary>
	/// Runs per frame, not per physics step. At speed 30 a wheel turns 6° each frame.
	/// </summary>
	void Update ()
    {
        if (GameManager.isPause)
            return;

        // set rotaion speed by player's speed
        _speed = _player._speed;
        if (_dir == RotationDirection._forward)
        {
            transform.Rotate(Vector3.forward * (_speed * .2f));
        }
        if(_dir == RotationDirection.side)
        {
            transform.Rotate(Vector3.right * (_speed * .2f));
        }
        if (_dir == RotationDirection.up)
        {
            transform.Rotate(Vector3.up * (_speed * .2f));
        }
    }

}
