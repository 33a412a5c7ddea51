/*
 * Awake publishes the instance. ShowPage activates the page at the given index and deactivates all
 * the others, so an index such as −1 hides every page. The two-argument form then does the same
 * for the result panels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one page of the scene's UI at a time.
/// </summary>
public class UIHandler : MonoBehaviour
{
    public static UIHandler Instance;

    public Text ingameDetail, _challDetail;

    [SerializeField]
    GameObject[] pages;
    // The panels of the result page.
    [SerializeField]
    GameObject[] panels;
    [SerializeField]
    Text scoreText, cashText;

    void Awake()
    {
        Instance = this;
    }

    public void ShowPage(int page)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == page);
        }
    }

    public void ShowPage(int page, int panel)
    {
        ShowPage(page);
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == panel);
        }
    }

    public void ShowScores()
    {
        // The cast truncates, so a distance of 123.9 shows as "123 m".
        scoreText.text = (int)GameManager.Instance.distance + " m";
        cashText.text = GameManager.coinsCollected + " cash";
    }
}
