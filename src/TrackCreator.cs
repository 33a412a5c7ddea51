using UnityEngine;

/// <summary>
/// Holds the track's colour and hands it to the bike's trail.
/// </summary>
public class TrackCreator : MonoBehaviour
{
    public static TrackCreator Instance;

    [SerializeField]
    Color trackColor;
    [SerializeField]
    BikeControl _bike;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _bike.SetParticleColor();
    }

    public Color GetColor()
    {
        return trackColor;
    }
}
