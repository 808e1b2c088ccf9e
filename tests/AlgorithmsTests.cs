/*
 * Drives the learning screens through the host's clicks, keys and waits: the algorithm list under
 * its tabs, coming back to a kept tab and scroll offset, the way back to Main, the interstitial
 * asked for on leaving an algorithm, and the Algorithms scene that plays a chosen item. Each test
 * reads state back by finding live objects and the player's scene name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AlgorithmsTests : GameTest
{
    /// <summary>
    /// Counts every AlgorithmsListItem alive at that moment, whatever tab it belongs to, so each
    /// figure is what the whole scene holds after the click.
    /// </summary>
    static int ItemsShown => Object.FindObjectsOfType<AlgorithmsListItem>().Length;

    /// <summary>
    /// A sticker counts as shown when its child's renderer has any material other than
    /// Scenes.HideMaterial; children are read by index from 0 to childCount − 1.
    /// </summary>
    static int StickersShown(RubikCubeItem item) =>
        Enumerable.Range(0, item.transform.childCount).Count(i => item.transform.GetChild(i).GetComponent<Renderer>().material != Scenes.HideMaterial);

    [Fact]
    public void EachTabShowsItsPicturesAndNotationsAndHighlightsItsTitle()
    {
        Host.Click("Learn");
        // 57 is what the list holds straight after Learn, before any tab is clicked; F2L then
        // gives 41 and PLL 21.
        Assert.Equal(57, ItemsShown);
        Host.Click("F2L");
        Assert.Equal(41, ItemsShown);
        var list = Find<AlgorithmsListController>();
        // The chosen tab's title turns red and the others stay black; one tuple compares both
        // colours in a single assertion.
        Assert.Equal((Color.red, Color.black), (list.f2lText.color, list.ollText.color));
        Host.Click("PLL");
        Assert.Equal(21, ItemsShown);
        Assert.Equal((Color.black, Color.red), (list.f2lText.color, list.pllText.color));
        var last = Object.FindObjectsOfType<AlgorithmsListItem>().Last();
        // The last PLL item found has sprite name "21", matching the 21 items counted, and carries
        // its notation as text.
        Assert.Equal(("21", "(R2 U R' U') y ( R U R' U')2 (R U R') F U' F2"), (last.image.sprite.name, last.text.text));
    }

    [Fact]
    public void TheListComesBackOnItsLastTabAndScroll()
    {
        Host.Click("Learn");
        Host.Click("PLL");
        // Moves the PLL container as a scroll would, then opens an item; after Escape the list
        // must come back on PLL at this same offset.
        Find<AlgorithmsListController>().pllContainer.localPosition = new Vector3(0, 300, 0);
        Host.Click("Item(Clone)", 2);
        Host.Key(KeyCode.Escape);
        Assert.Equal(21, ItemsShown);
        Assert.Equal(new Vector3(0, 300, 0), Find<AlgorithmsListController>().pllContainer.localPosition);
    }

    [Fact]
    public void BackAndEscapeGoFromTheListToMain()
    {
        Host.Click("Learn");
        Host.Click("Back");
        Assert.Equal("Main", Player.SceneName);
        Host.Click("Learn");
        Host.Key(KeyCode.Escape);
        Assert.Equal("Main", Player.SceneName);
    }

    [Fact]
    public void ComingBackFromAnAlgorithmAsksForAnInterstitial()
    {
        // Waits 31 s first, because an interstitial is refused until 30 s have passed (see the ad
        // test in MainSceneTests).
        Host.Wait(31);
        Host.Click("Learn");
        Host.Click("Item(Clone)");
        // No request while the algorithm is open, and exactly one once Back leaves it; Count
        // counts occurrences in the captured log.
        Assert.Equal(0, Count("Show Interstitial Ads"));
        Host.Click("Back");
        Assert.Equal(1, Count("Show Interstitial Ads"));
    }

    [Theory]
    [InlineData("F2L", 0)]
    [InlineData("OLL", 1)]
    public void ChoosingAnItemOpensItsSequenceWithTheTopPiecesColoursHidden(string tab, int topPieceStickersShown)
    {
        Host.Click("Learn");
        Host.Click(tab);
        string chosen = Find<AlgorithmsListItem>().text.text;
        Host.Click("Item(Clone)");
        // A tenth of a second lets the Algorithms scene load and hide its colours before the cube
        // is read.
        Host.Wait(0.1f);
        Assert.Equal(("Algorithms", chosen), (Player.SceneName, AlgorithmsController.algorithms));
        // Every piece with a yellow sticker must show exactly topPieceStickersShown stickers (0
        // for F2L, 1 for OLL), and every other piece all of its colorFace entries.
        Cube.DoForEveryItem(item =>
            Assert.Equal(item.HasColor(RubikColor.Yellow) ? topPieceStickersShown : item.colorFace.Count, StickersShown(item)));
    }

    [Fact]
    public void NextPlaysTheAlgorithmToSolvedAndPreviousTakesItBack()
    {
        Host.Click("Learn");
        Host.Click("F2L");
        Host.Click("Item(Clone)", 3);
        Host.Wait(0.1f);
        var controller = Find<AlgorithmsController>();
        var start = new RubikCubeInfo(Cube);
        // The chosen F2L item starts unsolved, and with nothing played yet Previous is disabled.
        Assert.False(Solved);
        Assert.False(controller.previousButton.interactable);
        // Each Next is given 0.4 s to animate; this item reaches solved after three steps, and
        // Next is then disabled.
        for (int i = 0; i < 3; i++)
        {
            Host.Click("Next");
            Host.Wait(0.4f);
        }
        Assert.True(Solved);
        Assert.False(controller.nextButton.interactable);
        for (int i = 0; i < 3; i++)
        {
            Host.Click("Previous");
            Host.Wait(0.4f);
        }
        // Three Previous steps must give back exactly the arrangement recorded in start, with
        // Previous disabled again.
        Assert.True(start._IsSameInfo(Cube));
        Assert.False(controller.previousButton.interactable);
        Host.Click("Back");
        // Back from an algorithm returns to the list scene, not to Main.
        Assert.Equal("AlgorithmsList", Player.SceneName);
    }
}
