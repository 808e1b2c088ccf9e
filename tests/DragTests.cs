using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DragTests : GameTest
{
    [Theory]
    [InlineData(1, 1, 0, -1, 1, -1)]  // top layer, toward the left
    [InlineData(0, 1, 1, 1, 1, 0)]    // top layer, toward the right
    [InlineData(1, 0, 0, -1, 0, -1)]  // middle slice, toward the left
    [InlineData(0, 0, 1, 1, 0, 0)]    // middle slice, toward the right
    public void DraggingAcrossTheFrontTurnsTheRowUnderTheDrag(int fromX, int y, int toX, float endX, float endY, float endZ)
    {
        Host.Click("Practice");
        Host.Wait(2);
        var turns = 0;
        Cube.onCubeRotateCallback += (sender, args) => turns++;
        RubikCubeItem moved = PieceAt(fromX, y, -1);

        Drag(moved.redQuad, PieceAt(toX, y, -1).redQuad);

        Assert.Equal(new Vector3(endX, endY, endZ), moved.transform.localPosition);
        Assert.Equal(1, turns);
        Assert.True(AudioController.instance.RotateCube.isPlaying);
    }
}
