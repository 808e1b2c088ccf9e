/*
 * Tests the cube model on the Algorithms scene's cube: notation parsing into turns, turning by
 * notation, the solved-layer conditions and the colours they hide, saving through JSON, position
 * queries, the middle-slice turn, and scrambling with undo. After the fresh launch from GameTest,
 * the constructor loads that scene and waits a tenth of a second so that Cube finds the scene's
 * cube.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The cube model, on the Algorithms scene's cube, which stands still.</summary>
public class CubeTests : GameTest
{
    public CubeTests()
    {
        SceneAdapter.LoadAlgorithmsScene();
        Host.Wait(0.1f);
    }

    [Theory]
    [InlineData("R U' F2 L D B", "X0 90|Y0 -90|Z0 90|Z0 90|R_X0 90|R_Y0 90|R_Z0 90")]
    [InlineData("r u f l d b M x y z", "X01 90|Y01 90|Z01 90|R_X01 90|R_Y01 90|R_Z01 90|X1 -90|X012 90|Y012 90|Z012 90")]
    [InlineData("R'3 (U (F')2)2", "X0 -90|X0 -90|X0 -90|Y0 90|Z0 -90|Z0 -90|Y0 90|Z0 -90|Z0 -90")]
    public void NotationParsesIntoTurns(string notation, string turns)
    {
        // Each turn is written as axis, its floor indices run together, then angle, joined by
        // bars. In the first case U' gives Y0 −90, F2 gives two Z0 90 turns, and L, D and B give
        // R_X0, R_Y0 and R_Z0 at 90. In the third, R'3 gives three X0 −90, and (U (F')2)2 plays U
        // and then two F' turns, twice.
        Assert.Equal(turns, string.Join("|", RotateActionInfo.ParseAlgorithms(notation).Select(t => $"{t.axis}{string.Concat(t.floor)} {t.angle}")));
    }

    [Fact]
    public void AnUnknownCharacterLogsAnErrorAndGivesNoTurns()
    {
        // One unknown letter drops the whole sequence, not just that letter, and logs the
        // character.
        Assert.Empty(RotateActionInfo.ParseAlgorithms("R U Q"));
        Assert.Contains("Unknown algorithms char 'Q'", Log.ToString());
    }

    [Fact]
    public void RotatingByNotationTurnsTheCube()
    {
        // R U R' U' played six times in all (1 + 3 + 2 here) brings a cube back to solved.
        Cube.Rotate("R U R' U'");
        Assert.False(Solved);
        Cube.Rotate("(R U R' U')3 (R U R' U')2");
        Assert.True(Solved);
    }

    [Fact]
    public void LayerConditionsTellWhichLayersAreSolved()
    {
        var whole = new CompleteWholeCubeCondition(Cube);
        var topFace = new CompleteOneFloorCondition(Cube, RubikColor.Yellow, false);
        var topLayer = new CompleteOneFloorCondition(Cube, RubikColor.Yellow, true);
        var firstTwo = new CompleteTwoFloorCondition(Cube, RubikColor.White);
        Assert.Equal((true, true, true, true), (whole.Complete(), topFace.Complete(), topLayer.Complete(), firstTwo.Complete()));
        // A T permutation swaps top-layer pieces and leaves yellow on top.
        Cube.Rotate("R U R' U' R' F R2 U' R' U' R U R' F'", AxisName.X, AxisName.Y, AxisName.R_Z);
        // After the T permutation only the whole cube and the full top layer fail; yellow still
        // faces up and the first two layers still hold.
        Assert.Equal((false, true, false, true), (whole.Complete(), topFace.Complete(), topLayer.Complete(), firstTwo.Complete()));
        // Back to solved; a single D turn then breaks the whole cube and the first two layers,
        // while the top layer and top face stay complete.
        Cube.ResetPosition();
        Cube.Rotate("D");
        Assert.Equal((false, true, true, false), (whole.Complete(), topFace.Complete(), topLayer.Complete(), firstTwo.Complete()));
    }

    [Fact]
    public void EachConditionHidesTheColoursThatItDoesNotCheck()
    {
        var conditions = new RubikCubeCompleteCondition[]
        {
            new CompleteWholeCubeCondition(Cube), new CompleteOneFloorCondition(Cube, RubikColor.Yellow, true),
            new CompleteOneFloorCondition(Cube, RubikColor.Yellow, false), new CompleteTwoFloorCondition(Cube, RubikColor.White),
        };
        // Hidden stickers for each condition. 45 = 54 − 9 leaves only the yellow face; 33 = 54 −
        // 21 leaves the top layer's 9 + 12 stickers; 21 = 54 − 33 leaves the 9 white stickers plus
        // 4 sides × 6 of the first two layers.
        Assert.Equal(new[] { 0, 33, 45, 21 }, conditions.Select(c =>
        {
            c.HideIgnoreColor(Scenes.HideMaterial);
            return Hidden;
        }));
    }

    [Fact]
    public void ASavedCubeComesBackThroughJson()
    {
        Cube.Rotate("F R2 B L");
        // Scrambled with four turns, saved as JSON, then reset, so the saved info no longer
        // matches until ApplyToCube puts the pieces back.
        string json = JsonUtility.ToJson(new RubikCubeInfo(Cube));
        Cube.ResetPosition();
        RubikCubeInfo saved = JsonUtility.FromJson<RubikCubeInfo>(json);
        Assert.False(saved._IsSameInfo(Cube));
        saved.ApplyToCube(Cube);
        Assert.True(saved._IsSameInfo(Cube));
        Assert.False(Solved);
    }

    [Fact]
    public void QueriesFindCentresAxesAndLayers()
    {
        // Centres on the scene's cube: yellow on Y, red on R_Z, green on X.
        Assert.Equal((RubikColor.Yellow, RubikColor.Red), (Cube.GetCenterColor(AxisName.Y), Cube.GetCenterColor(AxisName.R_Z)));
        Assert.Equal(AxisName.X, Cube.GetAxisByCenterColor(RubikColor.Green));
        Assert.Same(Cube.FindCenterItemByColor(RubikColor.Blue), Cube.GetCenterItemByColor(RubikColor.Blue));
        Assert.True(Cube.GetCenterItem(Vector3.up).HasColor(RubikColor.Yellow));
        Assert.True(Cube.GetCenterRubikCubeItem(new Vector3(0.3f, 0, -1)).HasColor(RubikColor.Red));
        // (0, −0.9, 0.1) points mostly down, so the nearest axis is R_Y.
        Assert.Equal(AxisName.R_Y, Cube.GetNearestAxis(new Vector3(0, -0.9f, 0.1f)));
        // Layer 0 of Y gives 9 pieces and layer 1 only 8, one fewer than its 9 cells.
        Assert.Equal((9, 8), (Cube.GetItemToRotate(AxisName.Y, 0).Count, Cube.GetItemToRotate(AxisName.Y, 1).Count));
    }

    [Fact]
    public void RotateCenterTurnsTheMiddleSliceAndColoursHideAndShow()
    {
        // Turns the red centre's slice about up, giving it 0.4 s to animate; afterwards the Y
        // centre is red.
        Cube.RotateCenter(Cube.GetCenterItemByColor(RubikColor.Red), Vector3.up);
        Host.Wait(0.4f);
        Assert.Equal(RubikColor.Red, Cube.GetCenterColor(AxisName.Y));
        // Hiding red hides its 9 stickers; ShowColor with red then leaves 45 hidden (54 − 9), so
        // it shows only the listed colours and hides the rest.
        Cube.HideColor(new List<RubikColor> { RubikColor.Red });
        Assert.Equal(9, Hidden);
        Cube.ShowColor(new List<RubikColor> { RubikColor.Red });
        Assert.Equal(45, Hidden);
    }

    [Fact]
    public void UpsetTurnsAcrossAxesAndUndoWalksTheHistoryBack()
    {
        // All 20 scramble turns are recorded, and each turn differs from the one before it in axis
        // number modulo 3; Zip pairs turn i + 1 with turn i.
        Cube.Upset(20);
        List<RotateActionInfo> history = Cube.GetRotateActionHistory();
        Assert.Equal(20, history.Count);
        Assert.All(history.Skip(1).Zip(history), pair => Assert.NotEqual((int)pair.First.axis % 3, (int)pair.Second.axis % 3));
        Assert.False(Solved);
        // Undo gives true while there is a turn to take back, and each undo gets 0.35 s to animate
        // before the next.
        while (Cube.Undo())
        {
            Host.Wait(0.35f);
        }
        Assert.True(Solved);
        // With a history of just R', Undo turns it back with R, so a following R' leaves the cube
        // solved.
        Cube.SetRotateActionHistory(RotateActionInfo.ParseAlgorithms("R'"));
        Cube.Undo();
        Host.Wait(0.35f);
        Cube.Rotate("R'");
        Assert.True(Solved);
    }
}
