/// <summary>
/// The targets of one challenge. A target of 0 is not checked.
/// </summary>
[System.Serializable]
public class ChallangeData
{
    public int taregetScore, targetJumps, targetCoins, targetFuels;
}
