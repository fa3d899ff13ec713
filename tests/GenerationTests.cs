/*
 * Runs the editor scene against a local PipelineServer that each test starts in the constructor
 * and stops in Dispose, with "red" typed as the prompt. A generation starts when the generate
 * button is clicked, for the chosen target or, with multi-select on, for every object of the
 * chosen input image. The tests then check the world objects' sprites, the custom sprite ids that
 * the placement records and the request the server last saw. Other tests cover undo and redo,
 * closing the dialog mid-request, descriptions, model choice and a failed request.
 */
using System;
using System.IO;
using Mirror;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GenerationTests : IDisposable
{
    private readonly PipelineServer _server = new();
    private readonly EditorScene _scene = EditorScene.Build();

    public GenerationTests()
    {
        _server.Start();
        _scene.Run("type promptInput red");
    }

    /// <summary>
    /// xUnit calls this after each test, so each server started in the constructor is stopped
    /// again.
    /// </summary>
    public void Dispose()
    {
        _server.Stop();
    }

    /// <summary>
    /// Name of the sprite on the named object at (x, y); generated sprites are expected to have an
    /// empty name.
    /// </summary>
    private string Sprite(string name, float x, float y) => _scene.WorldObject(name, x, y).sprite.name;

    /// <summary>
    /// The placement's custom sprite id for that object: 0 before any generation and 1 after one,
    /// as the asserts below expect.
    /// </summary>
    private int TileId(string name, float x, float y) => _scene.Placement.GetCustomSpriteId(name, x, y);

    [Fact]
    public void GenerateAllChangesEveryObjectOfTheInputImageOnce()
    {
        _scene.Run("toggle multiSelectToggle on");
        // Takes the Rock 1 list entry out of its parent before the rock is generated; the rock at
        // (0,1) is expected to keep its sprite.
        EditorScene.Find("Rock 1(Clone)").transform.parent = null;
        _scene.Run("select inputImagesDropdown 2");
        Assert.Contains("output generated", _scene.Run("click generateButton"));
        Assert.Equal("Rock 1", Sprite("Rock 1", 0, 1));

        _scene.Run("select inputImagesDropdown 0");
        var generateButton = EditorScene.Control<Button>("generateButton");
        // Two clicks in one frame, then Settle runs the queued work; only one generation is
        // expected, so the ids below stay at 1.
        generateButton.onClick.Invoke();
        generateButton.onClick.Invoke();
        _scene.Settle();

        // Id 1: the store saved nothing for the rock, and the second click sent nothing.
        var generated = _scene.WorldObject("Tree 1", 0, 0).sprite;
        // One new sprite is shared by both Tree 1 objects and the output image, while Tree 2 is
        // left alone.
        Assert.Equal("", generated.name);
        Assert.Same(generated, _scene.WorldObject("Tree 1", 1, 0).sprite);
        Assert.Same(generated, EditorScene.Control<Image>("outputImage").sprite);
        Assert.Equal(1, TileId("Tree 1", 0, 0));
        Assert.Equal(1, TileId("Tree 1", 1, 0));
        Assert.Equal("Tree 2", Sprite("Tree 2", 2, 0));
    }

    [Fact]
    public void GenerateOneChangesOnlyTheTarget()
    {
        // The first click, on the default target, must not report that it cannot generate.
        Assert.DoesNotContain("Cannot", _scene.Run("click generateButton"));
        _scene.Run("target Tree 2 2 0");
        _scene.Run("click generateButton");

        Assert.Equal("", Sprite("Tree 2", 2, 0));
        Assert.Equal(1, TileId("Tree 2", 2, 0));
        Assert.Equal("Tree 1", Sprite("Tree 1", 0, 0));
        // The url is the input image name with its space made an underscore, Tree 1 giving
        // input/Tree_1.png. The prompt is the typed text plus the name without its digit, so red
        // and Tree 2 give red Tree.
        Assert.Equal("input/Tree_1.png", (string)_server.LastImageRequest["url"]);
        Assert.Equal("red Tree", (string)_server.LastImageRequest["prompt"]);

        _scene.Run("click generateButton");
        Assert.Equal("Tree 2", (string)_server.LastImageRequest["name"]);
    }

    [Fact]
    public void GenerateOneWhileClosingWithoutSyncEditingIsUndoneLocally()
    {
        // Error output is captured so that the test can expect nothing was written to it.
        var errors = new StringWriter();
        Console.SetError(errors);
        NetworkClient.localPlayer = new GameObject("guest").AddComponent<NetworkIdentity>();
        _scene.Run("target Tree 2 2 0");
        // Invoked without settling, so the request is still pending when the back button closes
        // the dialog; undo must still restore Tree 2.
        EditorScene.Control<Button>("generateButton").onClick.Invoke();
        _scene.Run("click backButton");
        _scene.Run("click undoButton");
        Assert.Equal("Tree 2", Sprite("Tree 2", 2, 0));
        Assert.Empty(errors.ToString());
    }

    [Fact]
    public void UndoAndRedoGoThroughSyncEditing()
    {
        // Undo with nothing recorded leaves the sprite unchanged.
        _scene.Run("click undoButton");
        Assert.Equal("Tree 1", Sprite("Tree 1", 0, 0));

        _scene.Run("toggle multiSelectToggle on");
        _scene.Run("click generateButton");
        // Undoing a generate-all restores both Tree 1 objects and sets the id back to 0.
        _scene.Run("click undoButton");
        Assert.Equal("Tree 1", Sprite("Tree 1", 0, 0));
        Assert.Equal("Tree 1", Sprite("Tree 1", 1, 0));
        Assert.Equal(0, TileId("Tree 1", 1, 0));

        // Redo loads the generated sprite back, with an empty name and id 1 again.
        _scene.Run("click redoButton");
        var loaded = _scene.WorldObject("Tree 1", 1, 0).sprite;
        Assert.Equal("", loaded.name);
        Assert.Equal(64, loaded.texture.height);
        Assert.Equal(1, TileId("Tree 1", 1, 0));
    }

    [Fact]
    public void DescriptionShowsPromptWithNameWithoutDigits()
    {
        Assert.Contains("named Tree 1", _scene.Run("click generateDescriptionButton"));
        _scene.Run("target Tree 2 2 0");
        string screen = _scene.Run("click generateDescriptionButton");

        // The prompt drops the digit, while the description keeps the full name Tree 2.
        Assert.Contains("dialog texts: 'red Tree' 'A Tree named Tree 2, drawn as red.'", screen);
    }

    [Fact]
    public void ModelChoiceSetsEndpointAndShownPrompt()
    {
        // Option 1 sends to the colourshift path and leaves both dialog texts empty; option 0
        // below sends to model.
        _scene.Run("select aiUrlDropdown 1");
        _scene.Run("target Tree 2 2 0");
        _scene.Run("click generateButton");
        Assert.Equal("colourshift", _server.LastImagePath);
        Assert.Contains("dialog texts: '' ''", _scene.Screen());

        _scene.Run("select aiUrlDropdown 0");
        _scene.Run("toggle ShowGeneratedPromptToggle on");
        _scene.Run("target Tree 1 0 0");
        // With the prompt display on, both dialog texts show the prompt red Tree.
        Assert.Contains("dialog texts: 'red Tree' 'red Tree'", _scene.Run("click generateButton"));
        Assert.Equal("model", _server.LastImagePath);
    }

    [Fact]
    public void FailedGenerationIsLoggedAndChangesNothing()
    {
        var errors = new StringWriter();
        Console.SetError(errors);
        // With the server stopped the request fails; the error names the default model address,
        // and the sprite and id stay as they were.
        _server.Stop();

        _scene.Run("target Tree 2 2 0");
        _scene.Run("click generateButton");

        Assert.Contains("Request to " + ConstantVars.MODEL_URL + " failed", errors.ToString());
        Assert.Equal("Tree 2", Sprite("Tree 2", 2, 0));
        Assert.Equal(0, TileId("Tree 2", 2, 0));
    }
}
