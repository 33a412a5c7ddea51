using UnityEngine;

/// <summary>
/// Sits on the root of an obstacle train.
/// </summary>
public class SnakeControler : MonoBehaviour
{
    public void DestroyMe()
    {
        Destroy(gameObject);
    }
}
