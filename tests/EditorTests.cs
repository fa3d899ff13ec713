/*
 * Drives a newly built editor scene through text commands passed to Run, such as "click",
 * "select", "toggle" and "key" followed by a control name. It then checks the objects' active
 * flags, the controls' states and the screen text that Run and Screen return. The tests cover
 * switching tabs and panels, entering play mode, and the sprite list and the dialog's input image
 * dropdown both following the preview. They also cover the colour shift model holding the prompt
 * display off, the K key, the back button, local undo and redo, and the avatar image instance.
 */
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and the engine stand-in are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EditorTests
{
    /// <summary>
    /// A field initialiser, so every test gets its own newly built scene, because xUnit creates one
    /// class instance per test.
    /// </summary>
    private readonly EditorScene _scene = EditorScene.Build();

    /// <summary>
    /// Reads the object's own active flag, finding the object by name through the scene.
    /// </summary>
    private static bool Open(string name) => EditorScene.Find(name).activeSelf;

    /// <summary>
    /// A disabled tab button marks the tab whose panel is open, as the first test expects.
    /// </summary>
    private static bool Enabled(string tab) => EditorScene.Control<Button>(tab).interactable;

    [Fact]
    public void TabsOpenOnePanelAtATimeWithCreateOnTop()
    {
        // At start the world settings panel is the open one and the create panel is closed.
        Assert.True(Open("worldSettingPanel") && !Enabled("worldSettingTab"));
        Assert.False(Open("createPanel"));

        _scene.Run("click generatorTab");
        Assert.True(Open("generatorPanel") && !Enabled("generatorTab"));
        Assert.False(Open("worldSettingPanel") || Open("objectCollectionPanel"));
        Assert.True(Enabled("worldSettingTab"));

        _scene.Run("click objectCollectionTab");
        Assert.True(Open("objectCollectionPanel") && Enabled("generatorTab"));
        Assert.False(Open("generatorPanel"));

        // The create panel opens over the object collection panel without closing it, and each
        // panel then needs its own close button.
        _scene.Run("click createTab");
        Assert.True(Open("createPanel") && Open("objectCollectionPanel"));

        _scene.Run("click createCloseButton");
        _scene.Run("click objectCollectionCloseButton");
        Assert.False(Open("createPanel") || Open("objectCollectionPanel"));
        Assert.True(Enabled("objectCollectionTab"));
    }

    [Fact]
    public void PlayTabSwitchesToPlayMode()
    {
        _scene.Run("click playTab");

        Assert.False(Open("editorRoot"));
        Assert.True(Open("playRoot"));
    }

    [Fact]
    public void SpriteListHasOneToggleAnInputImageAndPreviewFollows()
    {
        // One clone of the hidden Template per input image, in list order; the preview starts on
        // the first one.
        var toggles = Host.Objects.FindAll(obj => obj.name == "Template(Clone)");
        var preview = EditorScene.Control<Image>("preview");

        Assert.False(Open("Template"));
        Assert.Equal(new[] { "Tree 1", "Tree 2", "Rock 1" }, toggles.ConvertAll(obj => obj.GetComponent<Image>().sprite.name));
        Assert.Equal("Tree 1", preview.sprite.name);

        toggles[2].GetComponent<Toggle>().isOn = true;
        Assert.Equal("Rock 1", preview.sprite.name);
    }

    [Fact]
    public void DialogDropdownListsInputImagesAndPreviewFollows()
    {
        var options = EditorScene.Control<TMP_Dropdown>("inputImagesDropdown").options;
        Assert.Equal(new[] { "Tree 1", "Tree 2", "Rock 1" }, options.ConvertAll(option => option.text));
        // Screen gives the scene as text, and Run gives the same text after its command, so both
        // can show the dialog line.
        Assert.Contains("dialog: input Tree 1,", _scene.Screen());

        Assert.Contains("dialog: input Rock 1,", _scene.Run("select inputImagesDropdown 2"));
    }

    [Fact]
    public void ColourShiftHoldsShowPromptOffAndRestoresIt()
    {
        _scene.Run("toggle ShowGeneratedPromptToggle on");

        // Choosing the colour shift model forces the prompt display off even when the toggle is
        // turned on again; the third option, the plain model, brings back the earlier on state.
        _scene.Run("select aiUrlDropdown 1");
        Assert.Equal(ConstantVars.COLOUR_SHIFT_URL, _scene.Dialog.getModelURL());
        Assert.Contains("show prompt False", _scene.Run("toggle ShowGeneratedPromptToggle on"));

        _scene.Run("select aiUrlDropdown 2");
        Assert.Equal(ConstantVars.MODEL_URL, _scene.Dialog.getModelURL());
        Assert.Contains("show prompt True", _scene.Screen());
    }

    [Fact]
    public void KKeyTogglesButtonsAndBackButtonClosesDialog()
    {
        // Each K press flips the button strip: the first press hides it and the second shows it
        // again.
        _scene.Run("key K");
        Assert.False(Open("buttonLocation"));
        _scene.Run("key K");
        Assert.True(Open("buttonLocation"));

        _scene.Run("click backButton");
        Assert.False(Open("spriteGenerateDialog"));
    }

    [Fact]
    public void LocalUndoAndRedoSwapSpritesWithoutSyncEditing()
    {
        // A separate guest identity becomes the local player, and the test expects undo and redo
        // to act locally in that case.
        NetworkClient.localPlayer = new GameObject("guest").AddComponent<NetworkIdentity>();
        var tree = _scene.WorldObject("Tree 1", 1, 0);
        var original = tree.sprite;
        var earlier = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
        // With nothing recorded, undo leaves the sprite as it was.
        _scene.Run("click undoButton");
        Assert.Same(original, tree.sprite);

        // Recording an earlier sprite for Tree 1 lets undo put it on every Tree 1 object, here at
        // (1,0) and (0,0), while Tree 2 keeps its own sprite.
        _scene.Dialog.AddAIAction("Tree", "Tree 1", earlier);
        _scene.Run("click undoButton");
        Assert.Same(earlier, tree.sprite);
        Assert.Same(earlier, _scene.WorldObject("Tree 1", 0, 0).sprite);
        Assert.Equal("Tree 2", _scene.WorldObject("Tree 2", 2, 0).sprite.name);

        _scene.Run("click redoButton");
        Assert.Same(original, tree.sprite);
    }

    [Fact]
    public void AvatarImageIsTheLastOneMade()
    {
        Assert.NotNull(UIAvatarImage.Instance.avatarImage);

        // Creating a second avatar image component replaces the instance, so the last one made is
        // the one kept.
        var later = new GameObject("avatar").AddComponent<UIAvatarImage>();
        Assert.Same(later, UIAvatarImage.Instance);
    }
}
