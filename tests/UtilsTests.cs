/*
 * Unit tests of the static helpers in Utils: flattening and printing grids, finding an item by x
 * and y in cells, props or rows, random lowercase strings, a zip round trip, and an object order
 * that falls with height.
 */
using System.Collections.Generic;
using UnityEngine;
using Version2;
using Xunit;

public class UtilsTests
{
    [Fact]
    public void GridsFlattenAndPrintRowByRow()
    {
        // Row by row: {{1,2,3},{4,5,6}} flattens to 1 through 6, and printing puts a space after
        // each value and a newline after each row.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Utils.To1DArray(new[,] { { 1, 2, 3 }, { 4, 5, 6 } }));
        Assert.Equal("1 2 \n3 \n", Utils.GridToStr(new[] { new[] { 1, 2 }, new[] { 3 } }));
        Assert.Equal("1 2 \n3 \n", Utils.GridToStr(new List<List<int>> { new() { 1, 2 }, new() { 3 } }));
    }

    [Fact]
    public void ObjectExistsInMatchesXAndY()
    {
        var cells = new List<Vector3Int> { new(1, 2), new(3, 4) };
        Assert.True(Utils.ObjectExistsIn(cells, 3, 4));
        Assert.False(Utils.ObjectExistsIn(cells, 1, 4));

        var props = new List<PropData> { new() { loc = (1.5f, 2f) } };
        Assert.True(Utils.ObjectExistsIn(props, 1.5f, 2f));
        Assert.False(Utils.ObjectExistsIn(props, 2f, 1.5f));

        var rows = new List<List<Vector3Int>> { new(), new() { new(5, 6) } };
        Assert.True(Utils.ObjectExistsIn(rows, 5, 6));
        Assert.False(Utils.ObjectExistsIn(rows, 6, 5));
    }

    [Fact]
    public void RandomStringHasTheLengthInLowercaseLetters()
    {
        Assert.Matches("^[a-z]{10}$", Utils.CreateRandomString());
        Assert.Equal("", Utils.CreateRandomString(0));
    }

    [Fact]
    public void ZipThenUnzipGivesTheText()
    {
        // A long run of one letter plus a non-ASCII letter checks that compressing and
        // decompressing keeps the text exactly.
        string text = new string('x', 10000) + " é";
        Assert.Equal(text, Utils.Unzip(Utils.Zip(text)));
    }

    [Fact]
    public void ObjectOrderFallsWithHeightAndStopsAtThree()
    {
        // With first argument 10, height 4.5 gives 7 and height 9 gives 3, the floor the test name
        // states.
        Assert.Equal(7, Utils.GetObjectOrderDynamically(10, 4.5f));
        Assert.Equal(3, Utils.GetObjectOrderDynamically(10, 9f));
    }
}
