/*
 * Checks the saved counters: when the rating dialog may be offered, and that the open, practice
 * and rating counts survive a Relaunch, which keeps PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class GameDataTests : GameTest
{
    [Fact]
    public void RatingDialogNeedsMainAfterTheListUnratedFromTheSecondOpen()
    {
        Host.Click("Learn");
        Host.Click("Back");
        Assert.False(GameStrategy.ShowRatingDialog());
        GameDataModel.AddGameOpenTime();
        // From the second open the dialog is due in Main straight after the list; in the list
        // itself, in Main after Main, or once rated, it is not.
        Assert.True(GameStrategy.ShowRatingDialog());
        Host.Click("Learn");
        Assert.True(SceneAdapter.CurrentSceneIsAlgorithmsList() && SceneAdapter.LastSceneIsMain());
        Assert.False(GameStrategy.ShowRatingDialog());
        Host.Click("Back");
        SceneAdapter.LoadMainScene();
        Host.Wait(0.1f);
        Assert.False(GameStrategy.ShowRatingDialog());
        Host.Click("Learn");
        Host.Click("Back");
        GameDataModel.SetRated();
        Assert.False(GameStrategy.ShowRatingDialog());
    }

    [Fact]
    public void CountersAreKeptBetweenLaunches()
    {
        Host.Click("Practice");
        GameDataModel.AddRatingDialogShowTime();
        Assert.Equal(GameDataModel.GetGameOpenTime(), GameDataModel.GetLastRatingOpenTime());
        Assert.Null(GameDataModel.GetPracticeRubikCubeInfo());
        Relaunch();
        // Relaunch adds one open, giving 2, while the practice and rating counts from the first
        // launch are kept.
        Assert.Equal((2, 1, 1), (GameDataModel.GetGameOpenTime(), GameDataModel.GetPracticeTime(), GameDataModel.GetRatingDialogShowTime()));
        Assert.False(GameDataModel.HasRated());
    }
}
