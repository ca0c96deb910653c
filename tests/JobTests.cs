/*
 * Each test launches the game with Game.Boot or Game.Play, drives it with text commands such as
 * "down", "grab right", "up" and "wait 0.1", and then checks scene objects, played sounds, saved
 * data and the service stubs. A test that passes a shared temp folder and calls Application.Quit
 * between launches is testing what one launch hands on to the next through GameData.dat. Every
 * other test gets a fresh folder. Player data, the advert and store controllers, and the recorded
 * sounds are static singletons. Their state must not leak between tests, so Game.cs runs the tests
 * one at a time.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>One test a job, through the scenes as the example host builds them.</summary>
public class JobTests
{
    /// <summary>
    /// The first launch runs only 0.1 seconds, which is before Main loads, and then quits so that a
    /// save exists. Only the second launch reaches Main, which is why the saved session count reads
    /// 1.
    /// </summary>
    [Fact]
    public void LaunchLoadsMainAfterThreeSecondsAndCountsTheSession()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Game.Boot(folder);
        Engine.Run(0.1f);
        PlayerDataController.PlayerData.UpdateScoreToSave(11);
        Application.Quit();

        Scenes game = Game.Boot(folder);
        // Both timing checks count from boot. At 2.9 seconds Main is still missing, and by 3.1
        // seconds it is loaded and the loading scene is gone.
        Engine.Run(2.9f);
        Assert.Null(game.main);
        Engine.Run(0.2f);
        Assert.True(game.main);
        Assert.False(game.sceneLoad);
        Application.Quit();
        using (FileStream file = File.OpenRead(Path.Combine(folder, "GameData.dat")))
            Assert.Equal(1, ((GameData)new BinaryFormatter().Deserialize(file)).player_gameSessions);
    }

    /// <summary>
    /// The first grip beats the starting best of 0, so it plays HighScore and no grab clip. The
    /// second grip plays Grab1, because the best-beaten sound does not repeat within the run.
    /// </summary>
    [Fact]
    public void APressSwingsTheFreeArmAndAGripScoresThePoint()
    {
        Scenes game = Game.Play();
        game.Run("down", "wait 0.1");
        Assert.True(game.rightArm.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(game.playerSegment.m_leftEye.GetBool("SwingEyes"));
        game.Run("grab right");
        Assert.Equal("1", game.score.text);
        Assert.True(game.rightArm.m_isAttached);
        // The right hand now holds the new point, so releasing lets go of the left hand, which
        // held the starting grab.
        game.Run("up");
        Assert.False(game.leftArm.m_isAttached);
        game.Run("down", "grab left");
        Assert.Equal("2", game.score.text);
        Assert.Equal(new[] { "Down", "HighScore", "Up", "Down", "Grab1" }, Game.Sounds);
    }

    [Fact]
    public void PointsAreLaidAheadFadedAndRecycled()
    {
        // Five points, numbered 1 to 5, are laid out ahead at launch.
        Scenes game = Game.Play();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, game.PointsAhead().Select(c => c.GetComponent<GrabberPoolElement>().ScoreAmount));
        // Positions are compared through the stub's ToString, so only x and y are checked, and
        // only to one decimal.
        Assert.Equal(new Vector3(3, 5).ToString(), game.crown.transform.position.ToString());
        GameObject first = game.GrabPoints()[1].gameObject;
        // After 3.5 seconds in all, the right hand has been let go. The scored points are now 2 to
        // 6: point 1 has left the pool and point 6 has been laid ahead.
        game.Run("down", "grab right", "wait 1.5");
        Assert.True(first.GetComponent<SpriteRenderer>().color.a < 0.9f);
        game.Run("wait 2");
        Assert.False(game.rightArm.m_isAttached);
        Assert.Equal(new[] { 2, 3, 4, 5, 6 }, game.GrabPoints().Select(c => c.GetComponent<GrabberPoolElement>().ScoreAmount).Where(n => n > 0));
    }

    [Fact]
    public void ANewBestBringsTheCrownAndIsSavedAndReported()
    {
        // Three grips in all give a best of 3. That best is saved and posted to the leaderboard.
        // Of the achievements, only the baby steps one is unlocked.
        Scenes game = Game.Play();
        game.Grips(1);
        Assert.True(game.crown.m_confetti.isPlaying);
        Assert.Contains("HighScore", Game.Sounds);
        game.Run("wait 1");
        Assert.True(game.wornCrown.GetComponent<SpriteRenderer>().enabled);
        game.Run("down", "grab left", "up", "down", "grab right");
        Assert.Equal("3", game.score.text);
        Assert.Equal(3, PlayerDataController.PlayerData.GetHighScore());
        Assert.Equal(3, PlayGamesPlatform.Instance.scores[KingSwingGooglePlayServices.leaderboard_kings_of_swing]);
        Assert.Equal(new[] { KingSwingGooglePlayServices.achievement_baby_steps }, PlayGamesPlatform.Instance.achievements.Keys);
    }

    [Fact]
    public void AFastFallWithNoGripEndsTheRunAndReloadsMain()
    {
        // first keeps the Main that was running before the fall. Assert.True(first) relies on the
        // Object bool conversion, which turns false once that Main is destroyed.
        Scenes game = Game.Play();
        Main first = game.main;
        game.Run("up", "fall");
        Assert.False(game.player.PlayerAlive);
        Assert.Equal("Dead", Game.Sounds.Last());
        // A non-kinematic body means the worn crown now drops under physics instead of staying on
        // the player.
        Assert.False(game.wornCrown.GetComponent<Rigidbody2D>().isKinematic);
        // At 0.7 seconds the old Main still exists. By 0.9 seconds it has been replaced and the
        // player is alive again.
        game.Run("wait 0.7");
        Assert.True(first);
        game.Run("wait 0.2");
        Assert.False(first);
        Assert.True(game.player.PlayerAlive);
    }

    [Fact]
    public void EveryThirdSessionAboveTheLimitShowsAnAdWhileTheGamePauses()
    {
        // The best of 11 is raised only after Play, so the sessions that count toward an advert
        // begin with the reloads. Nothing shows on the first two reloads, and the third one shows
        // the advert.
        Scenes game = Game.Play();
        int finished = 0;
        MoneyMaker.Instance.m_advertFinished.AddListener(() => finished++);
        PlayerDataController.PlayerData.UpdateScoreToSave(11);
        game.Reload();
        game.Reload();
        Assert.False(Advertisement.isShowing);
        game.Reload();
        Assert.True(Advertisement.isShowing);
        // While the advert shows, the game is paused with timeScale 0. The "ad finish" command
        // then raises m_advertFinished once and sets timeScale back to 1.
        Assert.Equal(0, Time.timeScale);
        game.Run("ad finish");
        Assert.Equal(1, finished);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheNoAdsPurchaseAnswersUnpaidAndABoughtItemStopsAds()
    {
        // Clicking noads does not pay in this setup, so the button stays visible and nothing
        // counts as purchased.
        Scenes game = Game.Play();
        game.Run("click noads");
        Assert.True(game.noAdsButton.activeSelf);
        Assert.False(SoomlaShopController.Instance.IsNoMoreAdsPurchased());

        // Raising the purchase event by hand for NO_ADS_LTVG hides the button. After that, the
        // same three reloads that show an advert in the previous test show none.
        StoreEvents.OnItemPurchased(StoreAssets.NO_ADS_LTVG, "");
        Assert.False(game.noAdsButton.activeSelf);
        PlayerDataController.PlayerData.UpdateScoreToSave(11);
        for (int i = 0; i < 3; i++)
            game.Reload();
        Assert.False(Advertisement.isShowing);
    }

    [Fact]
    public void ADeclinedSignInIsRememberedAndTheButtonSignsIn()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // AcceptSignIn is set in beforeLaunch so that the decline applies to the sign-in tried
        // during startup.
        Scenes game = Game.Play(folder, () => PlayGamesPlatform.AcceptSignIn = false);
        Assert.True(game.signInButton.activeSelf);
        Application.Quit();

        // The second launch in the same folder reads the stored cancel. It makes no sign-in
        // request but still offers the button, and the button then signs in.
        game = Game.Play(folder);
        Assert.Equal(0, PlayGamesPlatform.Instance.signInRequests);
        Assert.True(game.signInButton.activeSelf);
        game.Run("click signin");
        Assert.True(Social.localUser.authenticated);
        Assert.False(game.signInButton.activeSelf);
    }

    [Fact]
    public void TheLeaderboardButtonSignsInThenShowsTheBest()
    {
        // Sign-in is declined at launch and allowed afterwards. The first click on the leaderboard
        // button has to sign in, then prints the leaderboard id. By the second click, the best of
        // 5 has been posted.
        Scenes game = Game.Play(null, () => PlayGamesPlatform.AcceptSignIn = false);
        PlayGamesPlatform.AcceptSignIn = true;
        PlayerDataController.PlayerData.UpdateScoreToSave(5);
        Assert.Contains("leaderboard " + KingSwingGooglePlayServices.leaderboard_kings_of_swing, Game.Printed(() => game.Run("click leaderboard")));
        Assert.False(game.signInButton.activeSelf);
        game.Run("click leaderboard");
        Assert.Equal(5, PlayGamesPlatform.Instance.scores[KingSwingGooglePlayServices.leaderboard_kings_of_swing]);
    }

    [Fact]
    public void TheAchievementsButtonSignsInThenShowsThem()
    {
        Scenes game = Game.Play(null, () => PlayGamesPlatform.AcceptSignIn = false);
        PlayGamesPlatform.AcceptSignIn = true;
        // The button signs in first, and only then prints the achievements request.
        Assert.Contains("achievements", Game.Printed(() => game.Run("click achievements")));
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void TheSoundToggleMutesAndTheNextLaunchKeepsIt()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Scenes game = Game.Play(folder);
        // The click sound plays before muting takes effect, so "Button" is the last clip heard.
        // The second launch in the same folder restores both the mute and the SoundOff sprite.
        game.Run("click sound");
        Assert.Equal("Button", Game.Sounds.Last());
        Assert.Equal("SoundOff", game.soundToggle.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(SoundController.SoundComponent.mute);
        Application.Quit();

        game = Game.Play(folder);
        Assert.True(SoundController.SoundComponent.mute);
        Assert.Equal("SoundOff", game.soundToggle.GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void TheFirstTouchStopsTheStoreServiceAndSlidesTheMenu()
    {
        Scenes game = Game.Play();
        game.Reload();
        Assert.True(SoomlaStore.backgroundServiceStarted);
        // The store service is checked after one reload. Two presses follow, yet the menu and text
        // animators each receive a single trigger, so the slide happens only once.
        game.Run("down", "up", "down");
        Assert.False(SoomlaStore.backgroundServiceStarted);
        Assert.Equal(new[] { "SlideMenu" }, game.touchArea.m_menuAnimator.triggers);
        Assert.Equal(new[] { "FadeText" }, game.touchArea.m_textFadeAnimator.triggers);
    }

    [Fact]
    public void TheLoadPanelFadesAndIsRemoved()
    {
        // The load panel is still active right after Main loads and has received its Fade trigger.
        // One second later it has been deactivated.
        Scenes game = Game.Play();
        Assert.True(game.loadPanel.activeSelf);
        Assert.Equal(new[] { "Fade" }, game.loadPanel.GetComponent<Animator>().triggers);
        game.Run("wait 1");
        Assert.False(game.loadPanel.activeSelf);
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndKeepsTheProportion()
    {
        // A 960 by 720 screen gives a viewport 2/2.25, or about 0.889, of full height. After a
        // grip, the camera sits 2 units ahead of the player on x.
        Scenes game = Game.Play(null, () => { Screen.width = 960; Screen.height = 720; });
        Assert.Equal(2f / 2.25f, game.camera.rect.height, 3);
        game.Run("down", "grab right", "wait 0.1");
        Assert.Equal(game.player.transform.position.x + 2, game.camera.transform.position.x, 3);
        // Screen keeps its values from one test to the next, because tests run one at a time
        // against shared state.
        Screen.height = 640;
    }

    [Fact]
    public void TheFpsReadoutShowsTheFrameRate()
    {
        Scenes game = Game.Play();
        game.Run("wait 0.5");
        // The text reads "FPS : " followed by the rate. Precision 0 compares the parsed value
        // rounded to a whole number.
        Assert.Equal(60, float.Parse(game.fps.text.Substring("FPS : ".Length)), 0);
    }
}
