using UnityEngine;

/// <summary>
/// Buys items from the app store. Item 2 unlocks every challenge.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    void Awake()
    {
        instance = this;
    }

    public void BuyItem(int item, bool flag, GameObject caller)
    {
        if (!AppStore.Purchase(item))
        {
            Debug.Log("Purchase of item " + item + " not completed");
            return;
        }

        if (item == 2)
        {
            ChallengesHandler.UnlockAllChallenges();
        }
    }
}
