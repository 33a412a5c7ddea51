/*
 * Drives the game through the engine stubs and checks what a player would see: riding speed,
 * steering, swipes, pickups, crashes, ramps, stations, the challenge menu, purchase unlocks, help
 * mode, bike choice, AI turns and the trail colour. Each test starts from Menu or Play, which
 * reset the host, point PlayerPrefs at a file in the temp folder and build a scene. It then moves
 * time only through Host.Step, gives input through Input.Press and Release, and places tagged
 * objects with Scenes.Put. Private state is read by field name through Host.Get.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests of this one class run one at a time.
public class GameTests
{
    /// <summary>
    /// Read through Scenes on every use, so after Play or a scene reload it gives the bike of the
    /// current scene.
    /// </summary>
    static BikeControl Bike => Scenes.player;
    static Vector3 At => Bike.transform.position;

    // A new start on the example's scenes, at the menu. The prefs file goes unless it is kept.
    static void Menu(bool keepPrefs = false, int unlocked = 1)
    {
        Host.Reset();
        // The file is set before SetInt, so the unlock count is written to the temp file and not
        // to the default one.
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "bike-tests-prefs.txt");
        if (!keepPrefs)
            PlayerPrefs.SetInt(GameEnums.challangesCompleted, unlocked);
        // The builders must be registered before LoadScene, whose dictionary lookup throws on a
        // scene name that has no builder.
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Host.Step();
    }

    // Main in the mode picked in the menu. Challenge 17 (5 fuels) is one that no test meets.
    static void Play(GameMode mode)
    {
        Menu();
        // Mode and challenge are set after the menu has been built and before Main is loaded.
        GameManager._mode = mode;
        ChallengesHandler.currentChallenge = 17;
        SceneManager.LoadScene("Main");
        Host.Step();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Step();
    }

    static void Until(Func<bool> done, int most = 1000)
    {
        // Checks the condition before each step and gives up after most steps; the final assert
        // makes a condition that never comes true fail the test instead of hanging it.
        for (int i = 0; i < most && !done(); i++)
            Host.Step();
        Assert.True(done());
    }

    static void Swipe(float x, float fromY, float toY)
    {
        // Input keeps the Down flag for the frame after Press and the Up flag for the frame after
        // Release, so each half of the swipe needs its own frame to be seen.
        Input.Press(x, fromY);
        Frames(1);
        Input.Release(x, toY);
        Frames(1);
    }

    /// <summary>
    /// Three units ahead of the bike along z, at lane x, so the object is reached within a few
    /// frames.
    /// </summary>
    static GameObject Ahead(string tag, float x = 0) => Scenes.Put(tag, x, At.z + 3);
    /// <summary>
    /// A field of another type makes the cast throw, which fails the test.
    /// </summary>
    static T Field<T>(object target, string field) => (T)Host.Get(target, field);
    static bool Stopped => Field<bool>(Bike, "playerStopped");

    [Theory]
    [InlineData(GameMode.challenge, 30)]
    [InlineData(GameMode.help, 28)]
    [InlineData(GameMode.multiplay, 35)]
    public void RideGoesAtTheModesSpeedWithTurningWheelsAndTheCamera(GameMode mode, float speed)
    {
        Play(mode);
        float z = At.z;
        Frames(50);

        Assert.Equal(speed, Bike._speed);
        // Distance is speed times the 0.02 step times 50 frames: in challenge mode 30 × 0.02 × 50
        // = 30 units, checked to two decimal places.
        Assert.Equal(z + speed * 0.02f * 50, At.z, 2);
        Assert.NotEqual(Quaternion.identity, Field<Transform>(Bike, "tyre1").localRotation);
        // Single throws unless exactly one wheel has an active parent, so this also checks that
        // only one bike model is shown.
        Assert.NotEqual(Quaternion.identity, Bike.GetComponentsInChildren<BikeWheel>().Single(w => w.transform.parent.gameObject.activeSelf).transform.localRotation);
        Assert.Equal(At.z - 3.5f, Scenes.cam.position.z, 2);
    }
    [Fact]
    public void SteerInTheBottomCornersOnly()
    {
        Play(GameMode.challenge);
        // A press near the bottom-left corner steers left, tilts the bike and sets the rider's
        // Turn parameter to 2.
        Input.Press(100, 100);
        Frames(10);
        Assert.True(At.x < -0.9f);
        Assert.True(Bike.transform.rotation.z > 0.1f);
        Assert.Equal(2, Scenes.rider.GetInteger("Turn"));

        Input.Release(100, 100);
        Frames(60);
        Assert.Equal(0, Field<float>(Bike, "lean"));
        Assert.True(Math.Abs(Bike.transform.rotation.z) < 0.01f);

        float x = At.x;
        // A press at x 540 does not steer at all.
        Input.Press(540, 100);
        Frames(10);
        Assert.Equal(x, At.x);

        Input.Press(1000, 100);
        Frames(100);
        // Held on the right for 100 frames, the bike stops at x 4 and is no longer turning.
        Assert.Equal(4, At.x);
        Assert.False(Bike.isTurning);

        Bike.PointerDown(true);
        Bike.PointerDown(false);
        Assert.True(Bike.rightPressed && !Bike.LeftPressed);
        Bike.PointerUp();
        Assert.False(Bike.rightPressed || Bike.LeftPressed || Bike.isTurning);
    }

    [Fact]
    public void SwipeUpJumpsWhenGroundedAndDownSlides()
    {
        Play(GameMode.challenge);
        // An upward drag of 29 does not jump, but one of 30 does; a drag at x 40 gives no jump
        // even at 100.
        Swipe(540, 800, 829);
        Assert.False(Bike.isJumping);
        Swipe(40, 800, 900);
        Assert.False(Bike.isJumping);

        Swipe(540, 800, 830);
        Assert.True(Bike.isJumping);
        Assert.True(Bike.GetComponent<Rigidbody>().velocity.y > 0);

        // Lifted 5 units off the ground for a frame, the bike takes no jump from a swipe; it is
        // then put back down.
        Bike.transform.position = At + Vector3.up * 5;
        Frames(1);
        Swipe(540, 800, 900);
        Assert.False(Bike.isJumping);
        Bike.transform.position = At - Vector3.up * 5;

        Swipe(540, 800, 770);
        Assert.True(Bike.isSliding);
        Assert.Equal(3, Scenes.rider.GetInteger("Turn"));
        Bike.SlideFinished();
        Assert.False(Bike.isSliding || Bike.isJumping);
    }

    [Fact]
    public void PickupsCountForThePlayerAndBoosterAndNightWork()
    {
        Play(GameMode.multiplay);
        var coin = Ahead("Coin");
        var left = Ahead("Coin", -2);
        Ahead("Fuel");
        Ahead("NightTrigger");
        Frames(10);
        // The coin in the bike's lane is gone, while the one at x -2 is still there.
        Assert.False(coin);
        Assert.True(left);
        Assert.Equal(1, GameManager.coinsCollected);
        Assert.Equal(1, GameManager.Instance.fuelsCollected);
        Assert.True(Field<GameObject>(Bike, "bikeLight").activeSelf);

        Ahead("Booster");
        Frames(10);
        // In multiplay the booster raises 35 to 52.5, which is 35 × 1.5; 500 frames later the
        // speed is back to 35.
        Assert.Equal(52.5f, Bike._speed);
        Frames(500);
        Assert.False(Bike.boosterOn);
        Assert.Equal(35, Bike._speed);
    }

    [Fact]
    public void CrashStopsTheBikeThenItRespawnsAboveWithABooster()
    {
        Play(GameMode.challenge);
        // The root object is kept so the test can check later that the respawn has removed the
        // train.
        var train = Ahead("Danger2").transform.root.gameObject;
        Until(() => Stopped);
        Vector3 crash = At;
        Frames(50);
        Assert.Equal(crash.z, At.z);

        Until(() => !Stopped);
        Frames(1);
        // The bike comes back one unit above the height where it crashed, at the challenge booster
        // speed of 45.
        Assert.Equal(crash.y + 1, At.y);
        Assert.True(Bike.boosterOn);
        Assert.Equal(45, Bike._speed);
        Assert.False(train);

        // Meeting a Danger object right after the respawn, while the booster is on, does not stop
        // the bike.
        Ahead("Danger");
        Frames(10);
        Assert.False(Stopped);

        Play(GameMode.multiplay);
        Ahead("Danger");
        Until(() => Stopped);
        Until(() => !Stopped);
        Assert.True(Bike.boosterOn);
        Assert.Equal(35, Bike._speed);
        // In multiplay the respawn booster keeps the speed at 35 and is off 201 frames later.
        Frames(201);
        Assert.False(Bike.boosterOn);
    }

    [Fact]
    public void SlideObstacleIsHarmlessWhileSliding()
    {
        Play(GameMode.challenge);
        Swipe(540, 800, 700);
        Ahead("SlideObstacle");
        Frames(10);
        Assert.False(Stopped);

        Bike.SlideFinished();
        Ahead("SlideObstacle");
        Frames(10);
        Assert.True(Stopped);
    }

    [Fact]
    public void SmallRampCountsAJumpAndBigOneLaunchesHarder()
    {
        Play(GameMode.challenge);
        var body = Bike.GetComponent<Rigidbody>();
        Ahead("Ramp");
        Until(() => body.velocity.y > 0);
        // The small ramp sets vertical velocity to exactly 5000 and counts one jump; the big ramp
        // then sets 10000 without adding to the count.
        Assert.Equal(5000, body.velocity.y);
        Assert.Equal(1, GameManager.Instance.jumps);

        Frames(10);
        Ahead("RampBig");
        Until(() => body.velocity.y > 20);
        Assert.Equal(10000, body.velocity.y);
        Assert.Equal(1, GameManager.Instance.jumps);
    }

    [Fact]
    public void StationLocksSteeringAndSwipesUntilItsExit()
    {
        Play(GameMode.challenge);
        // The station trigger is put at x 0.5; the bike is held at that x, and both steering and
        // swipes are ignored until an exit trigger has been passed.
        Scenes.Put("StationTrigger", 0.5f, At.z + 3);
        Until(() => !Bike.turningAllowed);
        Assert.Equal(0.5f, At.x);
        Input.Press(100, 100);
        Frames(5);
        Input.Release(100, 100);
        Frames(1);
        Assert.Equal(0.5f, At.x);
        Swipe(540, 800, 900);
        Assert.False(Bike.isJumping);

        Ahead("StationTriggerExit", 0.5f);
        Until(() => Bike.turningAllowed);
        Swipe(540, 800, 900);
        Assert.True(Bike.isJumping);
        Input.Press(100, 100);
        Frames(5);
        Assert.True(At.x < 0.5f);
    }

    static float Alpha(int button) => Scenes.buttons[button].GetComponent<Image>().color.a;

    [Fact]
    public void ChallengeGridNumbersDimsShowsTargetsAndStarts()
    {
        // With 11 unlocked, buttons 0 to 10 are at full alpha and button 11 and later at 0.5;
        // button 17 is labelled "18".
        Menu(unlocked: 11);
        Assert.Equal("18", Scenes.buttons[17].GetComponentInChildren<Text>().text);
        Assert.Equal(1, Alpha(10));
        Assert.Equal(0.5f, Alpha(11));

        ChallengesHandler.Instance.SelectChallenge(Scenes.buttons[3]);
        Assert.Equal("Collect 1 fuels", Scenes.pages[4].GetComponentsInChildren<Text>()[0].text);
        ChallengesHandler.Instance.SelectChallenge(Scenes.buttons[10]);
        Assert.True(Scenes.pages[4].activeSelf);
        Assert.Equal("Collect 3 cash", Scenes.pages[4].GetComponentsInChildren<Text>()[0].text);

        // Selecting locked button 12 leaves it dim and keeps the saved count at 11.
        ChallengesHandler.Instance.SelectChallenge(Scenes.buttons[12]);
        Assert.Equal(0.5f, Alpha(12));
        Assert.Equal(11, PlayerPrefs.GetInt(GameEnums.challangesCompleted));

        ChallengesHandler.Instance.StartChallenge();
        // StartChallenge uses button 10, the last unlocked one selected, so currentChallenge
        // becomes 10 and a player bike exists.
        Assert.Equal(10, ChallengesHandler.currentChallenge);
        Assert.True(Scenes.player);
    }

    [Fact]
    public void EachKindOfTargetCompletesTheRunAndOpensTheNext()
    {
        Menu();
        // One entry per kind of target, with nothing extra for kinds 0 and 4; kind 4 replays
        // button 0, since kind % 4 wraps it.
        Action[] meet = { () => { }, () => Ahead("Ramp"), () => Ahead("Coin"), () => Ahead("Fuel"), () => { } };
        for (int kind = 0; kind < meet.Length; kind++)
        {
            Menu(keepPrefs: true);
            GameManager._mode = GameMode.challenge;
            ChallengesHandler.Instance.SelectChallenge(Scenes.buttons[kind % 4]);
            ChallengesHandler.Instance.StartChallenge();
            Frames(1);
            meet[kind]();
            // A completed run pauses the game and shows page 2, with up to 700 steps to get there.
            Until(() => GameManager.isPause, 700);
            Assert.True(Scenes.pages[2].activeSelf);
            Assert.True(GameManager.coinsCollected >= 70);
            // Starting from 1 unlocked, each completion adds one: kind 0 gives 2 and kind 3 gives
            // 5, and kind 4, a replay of button 0, leaves 5.
            Assert.Equal(Math.Min(kind + 2, 5), PlayerPrefs.GetInt(GameEnums.challangesCompleted));
        }

        // The distance check of a run left unfinished does not complete the next challenge.
        Menu(keepPrefs: true);
        ChallengesHandler.Instance.SelectChallenge(Scenes.buttons[0]);
        ChallengesHandler.Instance.StartChallenge();
        Frames(60);
        ChallengesHandler.currentChallenge = 2;
        SceneManager.LoadScene("Main");
        Frames(60);
        Assert.False(GameManager.isPause);
    }

    [Fact]
    public void PaidPurchaseUnlocksEveryChallenge()
    {
        Menu();
        try
        {
            AppStore.SetPaidForTest(true);
            ChallengesHandler.Instance.SelectChallenge(Scenes.buttons[5]);
            Assert.All(Enumerable.Range(0, 18), i => Assert.Equal(1, Alpha(i)));
        }
        finally
        {
            // In finally, so the unpaid state is restored for later tests even if an assert fails.
            AppStore.SetPaidForTest(false);
        }
    }

    [Fact]
    public void HelpModeIgnoresSwipesUntilThePlayerSteers()
    {
        Play(GameMode.help);
        Swipe(540, 800, 900);
        Assert.False(Bike.isJumping);

        // A swipe that does not move, in the bottom-left corner, counts as steering and ends help
        // mode, after which swipes jump again.
        Swipe(100, 100, 100);
        Assert.False(GameManager.HelpActive);
        Swipe(540, 800, 900);
        Assert.True(Bike.isJumping);
    }

    [Fact]
    public void ChosenBikeShowsAndAnAIBikeShowsOneOfTheEight()
    {
        UpgradeHandler.selectedBike = 3;
        Play(GameMode.multiplay);
        // Reset right after Play, so later tests get bike 0 whatever happens in the asserts below.
        UpgradeHandler.selectedBike = 0;
        Assert.Equal(new[] { 3 }, Shown(Bike, "bikeSet"));
        Assert.Equal(new[] { 3 }, Shown(Bike, "bodySet"));
        var ai = Scenes.aiBikes[0];
        Assert.Single(Shown(ai, "bikeSet"));
        Assert.Equal(Shown(ai, "bikeSet"), Shown(ai, "bodySet"));
    }

    static int[] Shown(BikeControl bike, string set) =>
        Field<GameObject[]>(bike, set).Select((g, i) => g.activeSelf ? i : -1).Where(i => i >= 0).ToArray();

    [Fact]
    public void AITurnsLeanTwiceAsFastAndNormalizeEasesBack()
    {
        Play(GameMode.multiplay);
        var ai = Scenes.aiBikes[0];
        float x = ai.transform.position.x;
        ai.LeftTurnAI();
        // A left AI turn gives lean 4 and moves x by -0.1; eight right turns then take it to 4 − 8
        // × 4 = −28, and one NormalizeTurn eases it back by 4 to −24.
        Assert.Equal(4, Field<float>(ai, "lean"));
        Assert.Equal(x - 0.1f, ai.transform.position.x, 3);
        for (int i = 0; i < 8; i++)
            ai.RightTurnAI();
        Assert.Equal(-28, Field<float>(ai, "lean"));

        ai.PointerUp();
        ai.NormalizeTurn();
        Assert.Equal(-24, Field<float>(ai, "lean"));
    }

    [Fact]
    public void TrailTakesTheTracksColour()
    {
        Play(GameMode.challenge);
        // The bike's trail particles start in the colour the track creator gives.
        Assert.Equal(TrackCreator.Instance.GetColor(), Field<ParticleSystem>(Bike, "_particles").main.startColor);
    }
}
