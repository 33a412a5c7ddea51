using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial of help mode: a hint to steer, then a hint to jump or slide. Instance is set in
/// help mode only.
/// </summary>
public class PlayerHelp : MonoBehaviour
{
    public static PlayerHelp Instance;

    [SerializeField]
    Text _hint;
    int step;

    void Awake()
    {
        if (GameManager._mode == GameMode.help)
        {
            Instance = this;
        }
    }

    void Start()
    {
        // JumpSliderControl ignores swipes while the steering hint shows.
        GameManager.HelpActive = Instance == this;
        _hint.enabled = GameManager.HelpActive;
        _hint.text = "Press the bottom left or right corner to steer";
    }

    public void checkPlayerTurn()
    {
        if (step != 0)
            return;

        step = 1;
        _hint.text = "Swipe up to jump, down to slide";
        GameManager.HelpActive = false;
    }

    public void checkJumpAndSlide()
    {
        if (step != 1)
            return;

        step = 2;
        _hint.enabled = false;
    }
}
