/*
 * Builds single game components by hand on new GameObjects, outside any scene flow, and checks
 * their timing and effects by advancing the host clock: the sliding white screen and yes/no
 * dialog, the pressed-shadow button, the FPS label, the turning sky, the collider swap of
 * TestController, prefab and text loading, two tween demos, the int wrapper and a type check.
 * Panel gives the two dialogs the 200 by 100 RectTransform they would get from their prefabs. The
 * fields a prefab would fill are set by hand before Show is called.
 */
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>A panel 100 high, as the prefabs of the two dialogs have.</summary>
    static T Panel<T>() where T : Component
    {
        // Passing typeof(RectTransform) makes the object's transform a RectTransform, which the
        // next line casts to set its rect and the tests later hand to the dialogs.
        var panel = new GameObject(typeof(T).Name, typeof(RectTransform));
        ((RectTransform)panel.transform).rect = new Rect(0, 0, 200, 100);
        return panel.AddComponent<T>();
    }

    [Fact]
    public void WhiteScreenSlidesInCallsBackWaitsSlidesOutAndGoes()
    {
        var screen = Panel<WhiteScreen>();
        // rectTransfrom and text would come from a prefab; here they are wired to the panel
        // itself.
        screen.rectTransfrom = (RectTransform)screen.transform;
        screen.text = screen.gameObject.AddComponent<Text>();
        int shown = 0, finished = 0;
        screen.Show("Level 2", 1, () => shown++, () => finished++);
        Host.Wait(0.4f);
        // After 0.4 s the first callback has run once, finished has not, and the panel has slid to
        // anchored y 0.
        Assert.Equal((1, 0, 0f), (shown, finished, screen.rectTransfrom.anchoredPosition.y));
        // After 1.4 s more, finished has run once and no WhiteScreen is left in the scene.
        Host.Wait(1.4f);
        Assert.Equal((1, 1), (shown, finished));
        Assert.Null(Find<WhiteScreen>());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ADialogRunsItsChosenActionAndItsFinalActionOnce(bool yes)
    {
        var dialog = Panel<YesNoFullScreenDialog>();
        dialog.rectTransfrom = (RectTransform)dialog.transform;
        // One Text serves as the message and both labels, which is enough here because only their
        // strings are set.
        dialog.msg = dialog.yes = dialog.no = dialog.gameObject.AddComponent<Text>();
        int yesRuns = 0, noRuns = 0, finalRuns = 0;
        dialog.Show("Rate?", "Yes", "No", () => yesRuns++, () => noRuns++, () => finalRuns++);
        Host.Wait(0.4f);
        // Clicking the chosen button twice checks that a second click runs nothing more.
        for (int i = 0; i < 2; i++)
        {
            if (yes) dialog.OnYesButtonClick(); else dialog.OnNoButtonClick();
        }
        Host.Wait(0.2f);
        // 0.2 s after the clicks the final action has not yet run; by 0.5 s it has, once, and only
        // the chosen action was counted.
        Assert.Equal(0, finalRuns);
        Host.Wait(0.3f);
        Assert.Equal((yes ? 1 : 0, yes ? 0 : 1, 1), (yesRuns, noRuns, finalRuns));
        Assert.Null(Find<YesNoFullScreenDialog>());
    }

    [Fact]
    public void ShadowButtonGrowsItsShadowWhilePressedOverIt()
    {
        Camera camera = Camera.main;
        var button = new GameObject("Shadowed", typeof(BoxCollider)).AddComponent<ShadowButton>();
        button.shadow = new GameObject("Shadow").transform;
        button.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0);
        // Facing the button to the camera and placing it 3 units in front of pixel (60, 60) puts
        // its 1 × 1 collider under the mouse there.
        button.transform.rotation = camera.transform.rotation;
        button.transform.position = camera.ScreenToWorldPoint(new Vector3(60, 60, 3));
        Player.SetMouse(60, 60, true);
        Host.Wait(0.3f);
        // While pressed over the button the shadow grows to 1.05 in x, and on release it returns
        // to 1.
        Assert.Equal(1.05f, button.shadow.localScale.x, 3);
        Player.SetMouse(60, 60, false);
        Host.Wait(0.3f);
        Assert.Equal(1, button.shadow.localScale.x, 3);
        Player.SetMouse(60, 60, true);
        Host.Wait(0.3f);
        // Moving the held press to x 300, off the button, also brings the shadow back to 1.
        Player.SetMouse(300, 60, true);
        Host.Wait(0.3f);
        Assert.Equal(1, button.shadow.localScale.x, 3);
    }

    [Fact]
    public void FpsDrawsTheAverageOfTheLastThirtyFrameRates()
    {
        new GameObject("FPS").AddComponent<FPS>();
        // Ten frames at 1/60 s read 20, which is 10 frames × 60 spread over 30 slots (600 / 30).
        Host.Wait(10 / 60f);
        Assert.Equal(20, float.Parse(Player.Labels.Single().Substring("FPS: ".Length)), 3);
        // Thirty frames at 1/30 s fill every slot with 30, so the average becomes 30.
        for (int i = 0; i < 30; i++)
        {
            Player.Frame(1 / 30f);
        }
        Assert.Equal(30, float.Parse(Player.Labels.Single().Substring("FPS: ".Length)), 3);
    }

    [Fact]
    public void SkyTurnsEveryFrame()
    {
        var sky = new GameObject("Sky").AddComponent<RotateSky>();
        // Ten frames of 1/60 s turn the sky to 0.7° in x.
        Host.Wait(10 / 60f);
        Assert.Equal(0.7f, sky.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void TestControllerSwapsTheQuadsMeshCollidersForFlatBoxes()
    {
        // Gives every child of every piece a MeshCollider, so the test can see that all of them
        // are removed.
        Cube.DoForEveryItem(item =>
        {
            for (int i = 0; i < item.transform.childCount; i++)
            {
                item.transform.GetChild(i).gameObject.AddComponent<MeshCollider>();
            }
        });
        new GameObject("Test").AddComponent<TestController>().rubikCube = Cube;
        Host.Wait(1 / 60f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MeshCollider>());
        // 54 is 6 faces × 9 stickers; each must now have a BoxCollider named Collider with zero
        // depth.
        Assert.Equal(54, UnityEngine.Object.FindObjectsOfType<BoxCollider>().Count(b => b.gameObject.name == "Collider" && b.size.z == 0));
    }

    [Fact]
    public void ResourceProviderLoadsPrefabsByTypeNameAndStrings()
    {
        var prefab = new GameObject("Panel", typeof(WhiteScreen));
        // Registered under the path that LoadPrefab<WhiteScreen> is expected to build from the
        // type's name.
        Player.RegisterPrefab("DefaultTheme/Prefabs/WhiteScreen", prefab);
        Transform parent = new GameObject("Parent").transform;
        WhiteScreen copy = ResourceProvider.LoadPrefab<WhiteScreen>(parent);
        Assert.Same(parent, copy.transform.parent);
        // The loaded object is a copy placed under parent, not the registered prefab itself.
        Assert.NotSame(prefab, copy.gameObject);
        // The text file is written into the Resources folder beside the test binary for LoadString
        // to read, and deleted afterwards; a name with no file gives an empty string.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Greeting.txt");
        File.WriteAllText(file, "hello");
        Assert.Equal(("hello", ""), (ResourceProvider.LoadString("Greeting"), ResourceProvider.LoadString("Missing")));
        File.Delete(file);
    }

    [Fact]
    public void BasicsMovesTwoCubesBackAndForthForEver()
    {
        var basics = new GameObject("Basics").AddComponent<Basics>();
        basics.cubeA = new GameObject("A").transform;
        basics.cubeB = new GameObject("B").transform;
        basics.cubeB.position = new Vector3(1, 0, 0);
        // 61 frames of 1/60 s, just over one second, put A at (−2, 2) and B at x −1.
        Host.Wait(61 / 60f);
        Assert.Equal((-2, 2, -1), (Math.Round(basics.cubeA.position.x, 3), Math.Round(basics.cubeA.position.y, 3), Math.Round(basics.cubeB.position.x, 3)));
        Host.Wait(1);
        // One second later A is at x 0 and B is back at x 1, and after another second A is at −2
        // again, so the motion keeps repeating.
        Assert.Equal((0, 1), (Math.Round(basics.cubeA.position.x, 3), Math.Round(basics.cubeB.position.x, 3)));
        Host.Wait(1);
        Assert.Equal(-2, basics.cubeA.position.x, 3);
    }

    [Fact]
    public void SequencesPlaysItsPartsThenYoyosBackToTheStart()
    {
        Transform target = new GameObject("Target").transform;
        new GameObject("Sequences").AddComponent<Sequences>().target = target;
        Host.Wait(61 / 60f);
        // About a second in, the target is at (2, 2) and turned 135° about y; a second later it is
        // at x 4 with y scale 0.2; seven seconds after that the yoyo has brought position, scale
        // and angle back to the start.
        Assert.Equal((2, 2, 135), (Math.Round(target.position.x, 3), Math.Round(target.position.y, 3), Math.Round(target.localEulerAngles.y, 1)));
        Host.Wait(1);
        Assert.Equal((4, 0.2), (Math.Round(target.position.x, 3), Math.Round(target.localScale.y, 3)));
        Host.Wait(7);
        Assert.Equal((0, 0, 1, 0), (Math.Round(target.position.x, 3), Math.Round(target.position.y, 3), Math.Round(target.localScale.y, 3), Math.Round(target.localEulerAngles.y, 1)));
    }

    [Fact]
    public void SecurityIntValueGivesItsValueBack()
    {
        // A negative number must come back unchanged from Get.
        Assert.Equal(-7, new SecurityIntValue(-7).Get());
    }

    [Fact]
    public void IsSameOrSubclassOfFollowsInheritance()
    {
        // A RectTransform passes as a Transform through inheritance, but not as the unrelated
        // Camera.
        Component rect = new GameObject("Rect", typeof(RectTransform)).transform;
        Assert.True(rect.IsSameOrSubclassOf<Transform>());
        Assert.False(rect.IsSameOrSubclassOf<Camera>());
    }
}
