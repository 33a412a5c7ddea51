using UnityEngine;

/// <summary>
/// Points from a train's shell to the train's root, which carries its SnakeControler.
/// </summary>
public class SnakeShell : MonoBehaviour
{
    public GameObject _root;
}
