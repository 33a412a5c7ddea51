/*
 * Registers the scene builders, loads Menu and runs one frame so that its behaviours get Awake and
 * Start, then reads standard input until it ends. Each line is echoed after "> " and dispatched by
 * its first word. Some commands call the menu's ChallengesHandler or set GameManager's mode.
 * Others load Main, place track objects, pass presses and releases to Input, or step frames. Only
 * "frames" advances the game and prints a report, built from the static fields that Scenes fills
 * when it builds a scene. A line that cannot be parsed prints a message, and the loop goes on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does the engine's part: builds the scenes, loads "Menu" and runs the frames, fed by commands
// on standard input, one a line.
Scenes.Register();
SceneManager.LoadScene("Menu");
Host.Step();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Blank lines and lines whose first word starts with # are skipped without being echoed.
    if (words.Length == 0 || words[0].StartsWith("#"))
        continue;

    Console.WriteLine("> " + line);
    try
    {
        switch (words[0])
        {
            case "mode":
                GameManager._mode = Enum.Parse<GameMode>(words[1]);
                break;
            case "click":
                // Buttons count from 1: "click 1" selects buttons[0], while 0 or 19 throws an
                // IndexOutOfRangeException, which is caught below.
                ChallengesHandler.Instance.SelectChallenge(Scenes.buttons[int.Parse(words[1]) - 1]);
                break;
            case "close":
                ChallengesHandler.Instance.CloseDetail();
                break;
            case "start":
                ChallengesHandler.Instance.StartChallenge();
                break;
            case "play":
                SceneManager.LoadScene("Main");
                break;
            // A tag that Scenes.Knows rejects falls through to default and prints as an unknown
            // command. A missing tag throws inside the guard, which is still within the try.
            case "put" when Scenes.Knows(words[1]):
                Scenes.Put(words[1], float.Parse(words[2]), float.Parse(words[3]));
                break;
            case "press":
                Input.Press(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "release":
                Input.Release(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "frames":
                // A count of 0 or less steps no frame but still prints the report.
                for (int i = int.Parse(words[1]); i > 0; i--)
                    Host.Step();
                Console.WriteLine(Report());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
    {
        // Missing words, numbers that do not parse and mode names that Enum.Parse rejects all land
        // here. Any other exception leaves the loop and ends the program.
        Console.WriteLine("cannot read: " + line);
    }
}

// What a player would see.
static string Report()
{
    // This is the first active page, or -1 when none is active, which leaves the text list empty.
    int page = Array.FindIndex(Scenes.pages, p => p.activeSelf);
    // Disabled labels and empty texts are dropped, so labels built disabled, such as Main's
    // message, stay out of the line until the game enables them.
    string texts = page < 0 ? "" : string.Join(" | ", Scenes.pages[page].GetComponentsInChildren<Text>()
                                                     .Where(t => t.enabled && t.text != "").Select(t => t.text));
    string shown = $"page={page} [{texts}]";
    BikeControl bike = Scenes.player;
    // Before Main is first built, player is null, so only the time and the page print.
    if (!bike)
        return $"t={Host.time:0.00} {shown}";

    Quaternion q = bike.transform.rotation;
    // For a turn about z alone, q = (0, 0, sin 15°, cos 15°): the numerator is 2wz = sin 30° and
    // the denominator is w² − z² = cos 30°, so lean = 30.
    double lean = Math.Atan2(2 * (q.x * q.y + q.w * q.z), q.w * q.w - q.x * q.x + q.y * q.y - q.z * q.z) * 180 / Math.PI;
    GameManager game = GameManager.Instance;
    return $"t={Host.time:0.00} x={bike.transform.position.x:0.00} z={bike.transform.position.z:0.00} speed={bike._speed:0.#} " +
           $"lean={lean:0.0} turn={Scenes.rider.GetInteger("Turn")} grounded={Host.Get(bike, "isGrounded")} jumping={bike.isJumping} " +
           $"sliding={bike.isSliding} booster={bike.boosterOn} coins={GameManager.coinsCollected} fuels={game.fuelsCollected} " +
           $"jumps={game.jumps} distance={game.distance:0.0} pause={GameManager.isPause} {shown} camera={Scenes.cam.position}";
}
