using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one ride in the Main scene: its counters, the distance, and the respawn of a failed bike.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public static GameMode _mode;
    public static bool isPause, HelpActive;
    public static int coinsCollected;

    public int jumps, fuelsCollected;
    public float distance, fuel;
    public ParticleSystem boosterEffect;

    [SerializeField]
    BikeControl _player;
    [SerializeField]
    ParticleSystem _collectEffect;
    [SerializeField]
    Text _message;

    float startZ;
    // Failed bikes in the order they respawn, one per pending RespawnBike.
    readonly List<BikeControl> failedBikes = new List<BikeControl>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        isPause = false;
        coinsCollected = 0;
        jumps = 0;
        fuelsCollected = 0;
        fuel = 0;
        distance = 0;
        startZ = _player.transform.position.z;

        // A new run ends the checks left running by a challenge that was not finished.
        ChallengesHandler.Instance.CancelInvoke();
        if (_mode == GameMode.challenge)
        {
            ChallengesHandler.Instance.ShowTargetDetails();
        }
    }

    void Update()
    {
        distance = _player.transform.position.z - startZ;
    }

    public void AddCoin()
    {
        coinsCollected++;
    }

    /// <summary>
    /// The fuel challenges count pickups, not the amount.
    /// </summary>
    public void AddFuel(float amount)
    {
        fuel += amount;
        fuelsCollected++;
    }

    public void Fail(BikeControl bike, string message)
    {
        bike.StopBike();
        if (bike == _player)
        {
            _message.text = message;
            _message.enabled = true;
        }
        failedBikes.Add(bike);
        Invoke("RespawnBike", 2);
    }

    void RespawnBike()
    {
        BikeControl bike = failedBikes[0];
        failedBikes.RemoveAt(0);
        bike.ResetBike();
        if (bike == _player)
        {
            _message.enabled = false;
        }
    }

    public void SetNightMode()
    {
        _player.SwitchOnLight(true);
    }

    public void CollectEffect()
    {
        _collectEffect.Play();
    }
}
