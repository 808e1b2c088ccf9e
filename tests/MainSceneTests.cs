/*
 * Drives the main scene from launch: the splash with a cube spinning by itself, Challenge levels
 * with a move budget, Practice with its saved cube, quitting, spinning the cube by dragging beside
 * it, the sound toggles, and ad timing. SolvingTurn finds a challenge's one-move solution by
 * trying single-layer turns and then setting the history back, so the tests can play that turn, or
 * its reverse, as a drag would through GameTest.Turn.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests : GameTest
{
    /// <summary>Finds the one turn that solves the cube by trying each, leaving cube and history as they were.</summary>
    static (AxisName axis, int floor, float angle) SolvingTurn()
    {
        // The list taken here is set back after each try, so that the trial turns do not stay in
        // the history.
        var history = Cube.GetRotateActionHistory();
        foreach (AxisName axis in new[] { AxisName.X, AxisName.Y, AxisName.Z })
        for (int floor = 0; floor < 3; floor++)
        foreach (float angle in new[] { 90f, -90f })
        {
            // Turns and then turns back with the opposite angle, reading Solved in between; 3 axes
            // × 3 floors × 2 angles makes 18 tries.
            Cube.Rotate(axis, new[] { floor }, angle, -1);
            bool solves = Solved;
            Cube.Rotate(axis, new[] { floor }, -angle, -1);
            Cube.SetRotateActionHistory(history);
            if (solves)
            {
                return (axis, floor, angle);
            }
        }
        // Thrown only when none of the 18 turns solves the cube.
        throw new InvalidOperationException("the cube is not one turn from solved");
    }

    [Fact]
    public void LaunchShowsTheSplashWithAFullColourCubeSpinningByItself()
    {
        Assert.Equal(1, GameDataModel.GetGameOpenTime());
        // At launch the splash shows Challenge and no Undo, and the cube is solved with no sticker
        // hidden.
        Assert.True(Shows("Challenge") && !Shows("Undo"));
        Assert.True(Solved);
        Assert.Equal(0, Hidden);
        Quaternion before = Cube.transform.rotation;
        RubikCubeItem corner = PieceAt(1, 1, -1);
        // Dragging across the front top row only spins the whole cube here: the corner stays at
        // (1, 1, −1), the rotation changes and finger turning is off.
        Drag(corner.redQuad, PieceAt(0, 1, -1).redQuad);
        Assert.Same(corner, PieceAt(1, 1, -1));
        Assert.NotEqual(before, Cube.transform.rotation);
        Assert.False(Cube.GetComponent<RotateByFinger>().fingerEnable);
    }

    [Fact]
    public void ComingBackFromTheListAsksForAnInterstitial()
    {
        // 31 s passes the 30 s before an interstitial may be shown.
        Host.Wait(31);
        Host.Click("Learn");
        Assert.Equal(0, Count("Show Interstitial Ads"));
        Host.Click("Back");
        Host.Wait(0.1f);
        Assert.Equal(1, Count("Show Interstitial Ads"));
        // The kept ad and sound managers stay the only ones, and no second banner is asked for.
        Assert.Equal(1, Count("Request Banner Ads"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioController>());
    }

    [Fact]
    public void ChallengeCountsMovesLocksAtZeroAndASolveStartsTheNextLevel()
    {
        Host.Click("Challenge");
        Assert.Equal(("1", "1"), (TextOf("Level"), TextOf("StepLeft")));
        Assert.True(Shows("Undo") && !Shows("Challenge") && !Shows("Upset"));
        var (axis, floor, angle) = SolvingTurn();

        // Playing the reverse of the solving turn uses up level 1's single move: StepLeft reads 0
        // and the cube stops turning, until Undo gives the move back.
        Turn(axis, floor, -angle);
        Assert.Equal("0", TextOf("StepLeft"));
        Assert.False(Cube.rotatable);
        Host.Click("Undo");
        Host.Wait(0.5f);
        Assert.Equal("1", TextOf("StepLeft"));
        Assert.True(Cube.rotatable);

        // The solving turn finishes level 1, so the level becomes 2 with a fresh unsolved cube and
        // 1 move.
        Turn(axis, floor, angle);
        Assert.Equal(("2", "1"), (TextOf("Level"), TextOf("StepLeft")));
        Assert.False(Solved);
    }

    [Theory]
    [InlineData(4, "1")]
    [InlineData(5, "2")]
    [InlineData(13, "3")]
    public void MovesAllowedGrowByOneWithEachBandOfLevelsThatDoubles(int level, string moves)
    {
        // Each Test click raises the level by one from 1, so level − 1 clicks reach it. Levels 4,
        // 5 and 13 give 1, 2 and 3 moves, which fits bands 1–4 and 5–12 of lengths 4 and 8.
        for (int i = 1; i < level; i++)
        {
            Host.Click("Test");
        }
        Host.Click("Challenge");
        Assert.Equal(moves, TextOf("StepLeft"));
    }

    [Fact]
    public void AnUndoInPracticeGivesTheNextChallengeNoMoveBack()
    {
        Host.Click("Practice");
        Turn(AxisName.Y, 0, 90);
        // The undo in practice must not carry over: in the following challenge the reverse of the
        // solving turn still leaves StepLeft at 0.
        Host.Click("Undo");
        Host.Wait(0.5f);
        Host.Click("Quit");
        Host.Click("Challenge");
        var (axis, floor, angle) = SolvingTurn();
        Turn(axis, floor, -angle);
        Assert.Equal("0", TextOf("StepLeft"));
    }

    [Fact]
    public void PracticeResumesTheCubeItSavedWhenLeft()
    {
        Host.Click("Practice");
        // The first Practice counts one practice open; a scrambled and turned cube left by Quit
        // comes back on the next Practice, while Quit itself shows a solved cube.
        Assert.Equal(1, GameDataModel.GetPracticeTime());
        Assert.True(Shows("Upset") && !Shows("Challenge"));
        Host.Click("Upset");
        Assert.False(Solved);
        Turn(AxisName.Y, 0, 90);
        var left = new RubikCubeInfo(Cube);
        Host.Click("Quit");
        Assert.True(Solved);
        Host.Click("Practice");
        Assert.True(left._IsSameInfo(Cube));
    }

    [Fact]
    public void PracticeUndoTakesATurnBackAndResetSolvesAndSaves()
    {
        Host.Click("Practice");
        Turn(AxisName.X, 0, 90);
        Host.Click("Undo");
        Host.Wait(0.5f);
        Assert.True(Solved);
        Host.Click("Upset");
        // Reset after a scramble solves the cube and saves that solved state as the practice JSON.
        Host.Click("Reset");
        Assert.True(Solved);
        Assert.True(JsonUtility.FromJson<RubikCubeInfo>(GameDataModel.GetPracticeRubikCubeInfo())._IsSameInfo(Cube));
    }

    [Fact]
    public void PracticeAsksForAnInterstitialOnlyOnceOpenedMoreThanThreeTimes()
    {
        Host.Wait(31);
        // Three Practice and Quit rounds bring no interstitial; on the fourth opening, clicking
        // Upset asks for one.
        for (int i = 0; i < 3; i++)
        {
            Host.Click("Practice");
            Host.Click("Quit");
        }
        Assert.Equal(0, Count("Show Interstitial Ads"));
        Host.Click("Practice");
        Host.Click("Upset");
        Assert.Equal(1, Count("Show Interstitial Ads"));
    }

    [Fact]
    public void QuitAndEscapeGoBackToTheSplashWhichQuitsTheGame()
    {
        Host.Click("Challenge");
        // Escape from a challenge and Quit from practice both lead back to the splash, and Escape
        // on the splash quits the game.
        Host.Key(KeyCode.Escape);
        Assert.True(Shows("Challenge"));
        Host.Click("Practice");
        Host.Click("Quit");
        Assert.True(Shows("Challenge"));
        Assert.False(Player.HasQuit);
        Host.Key(KeyCode.Escape);
        Assert.True(Player.HasQuit);
    }

    [Fact]
    public void DraggingOffTheCubeSpinsItWithTheDragThenItCoastsAndStops()
    {
        Host.Click("Practice");
        Host.Wait(2);
        Transform front = Cube.GetCenterItemByColor(RubikColor.Red).transform;
        // The red centre's screen x is the gauge: it moves right during the drag, keeps moving a
        // tenth of a second after release, and the rotation then holds still from 3 s to 4 s
        // later.
        float before = ScreenPoint(front.position).x;
        Vector3 turnedAtRest = DragTurn() * Vector3.forward;
        float released = ScreenPoint(front.position).x;
        Assert.True(released > before);
        Host.Wait(0.1f);
        Assert.True(ScreenPoint(front.position).x > released);
        Host.Wait(3);
        Quaternion stopped = Cube.transform.rotation;
        Host.Wait(1);
        Assert.Equal(stopped, Cube.transform.rotation);

        // A challenge starts the cube spinning fast; the same drag on it turns it just as far.
        Host.Click("Quit");
        Host.Click("Challenge");
        // Comparing where forward ends up after each drag shows that the challenge's fast spin
        // changes nothing in the turn measured from press to release.
        Assert.True(Vector3.Distance(turnedAtRest, DragTurn() * Vector3.forward) < 0.001f);
    }

    /// <summary>The turn that a drag beside the cube gives it, from the frame after the press to the release.</summary>
    static Quaternion DragTurn()
    {
        // The rotation is read one frame after the press; the turn is the release rotation times
        // the inverse of that one, the rotation added between them.
        Player.SetMouse(40, 240, true);
        Host.Wait(Host.FrameTime);
        Quaternion pressed = Cube.transform.rotation;
        Host.Drag(50, 240, 140, 240);
        return Cube.transform.rotation * Quaternion.Inverse(pressed);
    }

    [Fact]
    public void TestButtonRaisesTheLevel()
    {
        Host.Click("Test");
        Host.Click("Challenge");
        Assert.Equal("2", TextOf("Level"));
    }

    [Fact]
    public void SoundAndMusicButtonsToggleTheirSourcesAndAreKept()
    {
        AudioController audio = AudioController.instance;
        // Sound and music start muted on a fresh launch; one click on each unmutes the click, turn
        // and music sources and plays the click.
        Assert.True(audio.ButtonClick.mute && audio.PlayBackGroundMusic.mute);
        Host.Click("Sound");
        Host.Click("Music");
        Assert.True(audio.ButtonClick.isPlaying);
        Assert.False(audio.ButtonClick.mute || audio.RotateCube.mute || audio.PlayBackGroundMusic.mute);

        // After Relaunch both sprites show on, so the choices were kept; Sound alone then mutes
        // the turn sound but not the music.
        Relaunch();
        Assert.Equal(("SoundOn", "MusicOn"), (Find<ButtonSounds>().SoundBtn.sprite.name, Find<ButtonSounds>().MusicdBtn.sprite.name));
        Host.Click("Sound");
        Assert.Equal("SoundOff", Find<ButtonSounds>().SoundBtn.sprite.name);
        Assert.True(AudioController.instance.RotateCube.mute);
        Assert.False(AudioController.instance.PlayBackGroundMusic.mute);
    }

    [Fact]
    public void AdsShowABannerAndAnInterstitialAtMostOncePerThirtySeconds()
    {
        // One banner load at launch; no interstitial before 30 s, then one is shown and closed and
        // a new one loaded (2 loads in all), and the next one needs another 30 s.
        Assert.Equal(1, Count("Banner Ads Loaded"));
        Assert.False(AdsController.ShowInterstitialAdsStatic());
        Host.Wait(30);
        Assert.True(AdsController.ShowInterstitialAdsStatic());
        Host.Wait(0.1f);
        Assert.Equal((1, 2), (Count("Interstitial ads closed"), Count("Interstitial ads loaded")));
        Assert.False(AdsController.ShowInterstitialAdsStatic());
        Host.Wait(30);
        Assert.True(AdsController.ShowInterstitialAdsStatic());
    }

    [Fact]
    public void AFailedInterstitialLoadIsRetriedThirtySecondsLater()
    {
        // Called by hand with a no-fill message: at 29 s the launch's request is still the only
        // one, by 31 s a second has been made, and an interstitial can then show.
        Find<AdsController>().HandleInterstitialFailedToLoad(null, new AdFailedToLoadEventArgs { Message = "no fill" });
        Host.Wait(29);
        Assert.Equal(1, Count("Request Interstitial Ads"));
        Host.Wait(2);
        Assert.Equal(2, Count("Request Interstitial Ads"));
        Assert.True(AdsController.ShowInterstitialAdsStatic());
    }
}
