/*
 * Each test drives the same booted game as JobTests, but it calls controllers directly where a
 * rule needs an exact input. These rules include the grab-sound order, which hand a release frees,
 * point lifetimes, the course layout, the fatal fall speed, session and deletion handling, sign-in
 * errors and advert results. Static singletons such as PlayerDataController.PlayerData,
 * MoneyMaker.Instance and GooglePlayController.Instance are read again after each Play, because
 * each launch builds new ones.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void GrabSoundsGoBackAndForthAndPressSoundsPlayOnAChange()
    {
        Game.Play();
        PlayerAudio audio = SoundController.PlayerAudioComponent;
        int before = Game.Sounds.Length;
        // Sixteen calls walk the grab clips up to Grab8 and back down, skipping Grab4, and end the
        // list with Grab1, Grab2. ResetArmAttachIndex then starts the walk again at Grab1.
        for (int i = 0; i < 16; i++)
            audio.PlayArmAttachedSound();
        audio.ResetArmAttachIndex();
        audio.PlayArmAttachedSound();
        Assert.Equal(new[] { 1, 2, 3, 5, 6, 7, 8, 7, 8, 7, 6, 5, 3, 2, 1, 2, 1 }.Select(n => "Grab" + n), Game.Sounds.Skip(before));

        before = Game.Sounds.Length;
        // A press sound plays only when the state changes. Two presses in a row give one Down, and
        // two releases in a row give one Up.
        audio.PlayInputSound(true);
        audio.PlayInputSound(true);
        audio.PlayInputSound(false);
        audio.PlayInputSound(false);
        Assert.Equal(new[] { "Down", "Up" }, Game.Sounds.Skip(before));
    }

    [Fact]
    public void AReleaseWithBothHandsHoldingLetsGoOfTheOneNotSwungLast()
    {
        // After the grips, the right hand holds point 1 and the left hand holds point 2. Releasing
        // with both hands holding frees the right hand and keeps the left, which gripped last.
        Scenes game = Game.Play();
        game.Grips(1);
        game.Run("down", "grab left", "up");
        Assert.True(game.leftArm.m_isAttached);
        Assert.False(game.rightArm.m_isAttached);
    }

    [Fact]
    public void AGripOnTheRightAloneIgnoresAReleaseForEyesAndSound()
    {
        Scenes game = Game.Play();
        game.Grips(1);
        game.Run("down");
        Assert.Equal("Down", Game.Sounds.Last());
        // With only the right hand gripping, this call leaves the right eye swinging and adds no
        // Up sound after the last Down.
        game.playerSegment.UpdatePlayerInput(false, true);
        Assert.True(game.playerSegment.m_rightEye.GetBool("SwingEyes"));
        Assert.Equal("Down", Game.Sounds.Last());
    }

    [Fact]
    public void AHandHoldsOnlyGrabPointsAndOnlyItsLatestPointLetsItGo()
    {
        Scenes game = Game.Play();
        // A touch on a collider tagged Wall does not attach the hand. The tag is restored
        // afterwards so that the later grips can use the point.
        GameObject other = game.GrabPoints()[1].gameObject;
        other.tag = "Wall";
        Scenes.Touch(Scenes.HandOf(game.rightArm), other.GetComponent<Collider2D>());
        Assert.False(game.rightArm.m_isAttached);
        other.tag = Scenes.GrabTag;

        game.Grips(2);
        // The right hand grips point 1 and then point 3. After point 1 has been removed, the hand
        // is still attached, so only the point it holds last can release it.
        game.Run("down", "grab right", "wait 2.95");
        Assert.False(game.GrabPoints().Any(c => c.GetComponent<GrabberPoolElement>().ScoreAmount == 1));
        Assert.True(game.rightArm.m_isAttached);
    }

    [Fact]
    public void AChildPointTakesHalfTheTimeAndTheStartingGrabIsOnlyDeactivated()
    {
        Scenes game = Game.Play();
        // The left hand first takes the starting grab. Among the next four points, point 4 carries
        // a child.
        Scenes.Touch(Scenes.HandOf(game.leftArm), game.startGrab.GetComponent<Collider2D>());
        game.Grips(4);
        GameObject longPoint = game.GrabPoints().Single(c => c.GetComponent<GrabberPoolElement>().ScoreAmount == 4).gameObject;
        GameObject child = longPoint.transform.GetChild(0).gameObject;
        // After 2.1 seconds, the child, with a lifetime of 1.5, is inactive while its parent is
        // still active. By 2.9 seconds the starting grab has been deactivated but not destroyed.
        game.Run("wait 2.1");
        Assert.Equal(1.5f, child.GetComponent<AutoDisable>().m_aliveTime);
        Assert.False(child.activeSelf);
        Assert.True(longPoint.activeSelf);
        game.Run("wait 0.8");
        Assert.False(game.startGrab.activeSelf);
    }

    [Fact]
    public void TheCourseFollowsItsTypesPoolsAndOffsets()
    {
        Scenes game = Game.Play();
        var seen = new Dictionary<int, (GrabberTransformType type, PoolType pool, Vector3 position)>();
        // Each round removes the lowest point with Destory and runs one frame. Five consecutive
        // numbers must always remain, so 40 rounds record points 1 to 44.
        for (int i = 0; i < 40; i++)
        {
            GrabberPoolElement[] points = game.GrabPoints().Select(c => c.GetComponent<GrabberPoolElement>())
                .Where(p => p.ScoreAmount > 0).OrderBy(p => p.ScoreAmount).ToArray();
            Assert.Equal(Enumerable.Range(i + 1, 5), points.Select(p => p.ScoreAmount));
            foreach (GrabberPoolElement p in points)
                seen[p.ScoreAmount] = (p.GrabberType, p.PoolType, p.transform.position);
            points[0].Destory();
            Engine.Frame();
        }
        // Starting at n = 2 compares point 2 with point 1. As an example, an UP point after a
        // point at (12, 0) must sit at (16, 1.5), and JUMP, the default case, adds 5 on x.
        for (int n = 2; n < seen.Count; n++)
        {
            var (before, point) = (seen[n - 1], seen[n]);
            if (before.type == GrabberTransformType.UP || before.type == GrabberTransformType.DOWN)
                Assert.Equal(GrabberTransformType.FORWARD, point.type);
            Assert.Equal(point.type == GrabberTransformType.FORWARD ? PoolType.SHORT_GRAB : PoolType.LONG_GRAB, point.pool);
            var offset = point.type switch
            {
                GrabberTransformType.FORWARD => new Vector3(3, 0),
                GrabberTransformType.UP => new Vector3(4, 1.5f),
                GrabberTransformType.DOWN => new Vector3(6, -1.5f),
                _ => new Vector3(5, 0),
            };
            Assert.Equal((before.position + offset).ToString(), point.position.ToString());
        }
        // Both checks confirm that the 40 rounds did lay out at least one UP point and one JUMP
        // point, so those branches were exercised.
        Assert.Contains(seen.Values, p => p.type == GrabberTransformType.UP);
        Assert.Contains(seen.Values, p => p.type == GrabberTransformType.JUMP);
    }

    [Fact]
    public void TheBestBeatenEventFiresOnceARun()
    {
        Scenes game = Game.Play();
        int beaten = 0;
        // Two grips beat the best twice in a row. The event and the HighScore sound each still
        // happen once.
        game.player.m_beatHighScoreEvent.AddListener(p => beaten++);
        game.Grips(2);
        Assert.Equal(1, beaten);
        Assert.Single(Game.Sounds, "HighScore");
    }

    [Fact]
    public void OnlyAFallFasterThanEightEndsTheRunAndOnlyOnce()
    {
        Scenes game = Game.Play();
        game.Run("up");
        var body = game.player.GetComponent<Rigidbody2D>();
        // A downward speed of exactly 8 leaves the player alive. Only "fall" ends the run, and
        // within half a second only one Dead sound plays.
        body.velocity = new Vector2(0, -8);
        game.Run("wait 0.1");
        Assert.True(game.player.PlayerAlive);
        game.Run("fall", "wait 0.5");
        Assert.False(game.player.PlayerAlive);
        Assert.Single(Game.Sounds, "Dead");
    }

    [Fact]
    public void SessionsAtTheLimitAreNotCountedAndTheSaveCanBeDeleted()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        string save = Path.Combine(folder, "GameData.dat");
        Scenes game = Game.Play(folder);
        // With the best exactly at the advert limit, three reloads show no advert.
        PlayerDataController.PlayerData.UpdateScoreToSave(MoneyMaker.Instance.m_advertScoreLimit);
        for (int i = 0; i < 3; i++)
            game.Reload();
        Assert.False(Advertisement.isShowing);
        Application.Quit();

        Game.Boot(folder);
        // The flag is set after Boot's first frame but before the rest of startup runs. The run
        // then deletes the save file and starts with a best of 0.
        PlayerDataController.PlayerData.m_DeleteState = true;
        Engine.Run(0.1f);
        Assert.False(File.Exists(save));
        Assert.Equal(0, PlayerDataController.PlayerData.GetHighScore());

        // Save writes the file again, and DeleteState removes it. DeleteState also leaves the
        // engine stopped.
        PlayerDataController.PlayerData.Save();
        PlayerDataController.PlayerData.DeleteState();
        Assert.False(File.Exists(save));
        Assert.False(Engine.Running);
    }

    [Fact]
    public void AnExplicitSignInThatFailsIsSavedAsACancelAndOneThatSucceedsClearsIt()
    {
        Game.Play();
        int errors = 0;
        GooglePlayController.Instance.m_googlePlayError.AddListener(() => errors++);
        PlayGamesPlatform.AcceptSignIn = false;
        // A sign-in the player starts that fails raises m_googlePlayError once and stores a
        // cancel. A later sign-in that succeeds clears the cancel.
        GooglePlayController.Instance.SignIn();
        Assert.Equal(1, errors);
        Assert.True(PlayerDataController.PlayerData.GetGooglePlayCancelState());
        PlayGamesPlatform.AcceptSignIn = true;
        GooglePlayController.Instance.SignIn();
        Assert.False(PlayerDataController.PlayerData.GetGooglePlayCancelState());
    }

    [Fact]
    public void AdResultsRaiseTheirEventsAndNoReadyAdIsAnError()
    {
        Game.Play();
        MoneyMaker ads = MoneyMaker.Instance;
        int skipped = 0, errors = 0;
        ads.m_advertSkipped.AddListener(() => skipped++);
        ads.m_advertError.AddListener(() => errors++);
        // Each ShowAd is closed by hand. Skipped raises m_advertSkipped, and Failed raises
        // m_advertError.
        ads.ShowAd();
        Advertisement.Close(ShowResult.Skipped);
        ads.ShowAd();
        Advertisement.Close(ShowResult.Failed);
        Assert.Equal((1, 1), (skipped, errors));

        // Without network, no advert is ready, so ShowAd raises an error straight away. The
        // counter carries over from the first launch, so the total of 2 means one new error from
        // the new MoneyMaker.
        Game.Play(null, () => Application.internetReachability = NetworkReachability.NotReachable);
        Assert.False(Advertisement.IsReady(null));
        MoneyMaker.Instance.m_advertError.AddListener(() => errors++);
        MoneyMaker.Instance.ShowAd();
        Assert.Equal(2, errors);
    }

    [Fact]
    public void AnItemOwnedAtLaunchHidesTheNoAdsButton()
    {
        // The item is given in beforeLaunch, so the store already reports the purchase on the
        // first frame and the button starts hidden.
        Scenes game = Game.Play(null, () => StoreInventory.GiveItem("no_ads_lifetime", 1));
        Assert.False(game.noAdsButton.activeSelf);
        Assert.True(SoomlaShopController.Instance.IsNoMoreAdsPurchased());
    }
}
