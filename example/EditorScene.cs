using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Version2;

/// <summary>
/// Does Unity's part for the editor: builds the scene from the project's classes, runs frames and
/// routes typed commands as clicks and key presses.
/// </summary>
public class EditorScene
{
    // Objects whose open or closed state the screen shows.
    private static readonly string[] Shown = { "worldSettingPanel", "objectCollectionPanel", "createPanel", "generatorPanel",
        "spriteGenerateDialog", "buttonLocation", "editorRoot", "playRoot" };
    private static readonly string[] Tabs = { "worldSettingTab", "playTab", "createTab", "generatorTab", "objectCollectionTab" };

    public SpriteGenerateDialog Dialog;
    public TilePlacement Placement;
    public readonly List<SpriteRenderer> WorldObjects = new();

    public static EditorScene Build()
    {
        Host.NewScene();
        var scene = new EditorScene();
        var tileData = new AITileData
        {
            name = "AITileData",
            InputImages = new[] { InputImage("Tree 1", "Tree"), InputImage("Tree 2", "Tree"), InputImage("Rock 1", "Rock") }
        };

        var editorRoot = new GameObject("editorRoot");
        // playRoot is not passed, so Add makes it a child named playRoot, which is switched off
        // here; modeSwitcher has no parent, so it stays active when editorRoot closes.
        Add<ModeSwitcher>("modeSwitcher", null, ("editorRoot", editorRoot)).transform.Find("playRoot").gameObject.SetActive(false);
        // Children of editorRoot are inactive in the hierarchy once it is switched off, and
        // Host.Step then runs neither their Start nor their Update.
        Add<WorldEditTabs>("worldEditTabs", editorRoot.transform);
        Add<SpriteGeneratorPanel>("spriteGeneratorPanel", editorRoot.transform, ("tileData", tileData));
        var template = new GameObject("Template");
        template.transform.parent = Find("spriteList").transform;
        template.AddComponent<Image>();
        template.AddComponent<Toggle>();

        scene.Dialog = Add<SpriteGenerateDialog>("spriteGenerateDialog", null, ("tileData", tileData));
        // Option indexes are what select takes: "select aiUrlDropdown 1" picks "colour shift",
        // which Screen prints as the model.
        Control<TMP_Dropdown>("aiUrlDropdown").AddOptions(new[] { "model", "colour shift", "tile" }
            .Select(option => new TMP_Dropdown.OptionData(option)).ToList());
        Add<UIAvatarImage>("avatar", null);

        // Tree holds Tree 1 at (0, 0) and (1, 0) and Tree 2 at (2, 0); Rock holds Rock 1 at (0,
        // 1).
        var pools = new List<ObjectPool> { scene.Pool("Tree", tileData, ("Tree 1", 0, 0), ("Tree 1", 1, 0), ("Tree 2", 2, 0)),
            scene.Pool("Rock", tileData, ("Rock 1", 0, 1)) };
        Add<PipelineRequester>("pipelineRequester", null, ("objectPools", pools), ("dialog", scene.Dialog),
            ("pipelineInfoData", new PipelineInfoData { tileData = tileData }));
        Add<AIDB>("aidb", null);
        scene.Placement = new GameObject("biome").AddComponent<TilePlacement>();
        Add<WorldBuilder>("worldBuilder", null, ("CurrentBiome", scene.Placement));

        var player = new GameObject("player");
        NetworkClient.localPlayer = player.AddComponent<NetworkIdentity>();
        player.AddComponent<SyncEditing>();

        scene.Settle();
        return scene;
    }

    private static InputImageData InputImage(string name, string type)
    {
        // InputImage("Tree 1", "Tree") gives a 64 by 64 sprite named Tree 1 with URL
        // input/Tree_1.png.
        var sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return new InputImageData { Name = name, Sprite = sprite, Type = type, URL = "input/" + name.Replace(' ', '_') + ".png" };
    }

    private ObjectPool Pool(string type, AITileData tileData, params (string name, int x, int y)[] objects)
    {
        var pool = Add<ObjectPool>(type, null, ("data", new ScriptableObject { name = type }));
        foreach (var (name, x, y) in objects)
        {
            // GetCleanName strips the (Clone) suffix, so WorldObject and
            // ObjectPool.getObjectsOfName find the object by its input image name.
            var obj = new GameObject(name + "(Clone)") { tag = type };
            obj.transform.parent = pool.transform;
            obj.transform.position = new Vector3(x, y);
            var rend = obj.AddComponent<SpriteRenderer>();
            rend.sprite = Array.Find(tileData.InputImages, image => image.Name == name).Sprite;
            WorldObjects.Add(rend);
        }
        return pool;
    }

    /// <summary>
    /// A new object with the component; each serialized control that is not given is a child
    /// object named after its field.
    /// </summary>
    private static T Add<T>(string name, Transform parent, params (string field, object value)[] fields) where T : Component
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent;
        var component = obj.AddComponent<T>();
        // Given fields are set first, so the loop below sees them as non-null and leaves them
        // alone.
        foreach (var (field, value) in fields)
        {
            Host.SetField(component, field, value);
        }
        foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            var type = field.FieldType;
            bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
            // Skips fields that are neither public nor marked SerializeField, already hold a
            // value, or are not a GameObject or Component type; ModeSwitcher's playRoot passes all
            // three tests.
            if (!serialized || field.GetValue(component) != null || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))) continue;

            var child = new GameObject(field.Name);
            child.transform.parent = obj.transform;
            // A Transform field takes the child's own transform, which the GameObject constructor
            // already added, rather than a second one.
            Host.SetField(component, field.Name, type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : child.AddComponent(type));
        }
        return component;
    }

    public static GameObject Find(string name)
    {
        // Host.Objects is in creation order, so the first object made with a name wins; no match
        // gives null.
        return Host.Objects.Find(obj => obj.name == name);
    }

    public static T Control<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    public SpriteRenderer WorldObject(string name, float x, float y)
    {
        return WorldObjects.Find(rend => rend.gameObject.GetCleanName() == name && rend.transform.position.x == x && rend.transform.position.y == y);
    }

    /// <summary>
    /// Runs one command, then frames until pending answers are in, and gives the screen.
    /// </summary>
    public string Run(string command)
    {
        // At most three words: the third keeps its spaces, so "type promptInput a red tree" types
        // "a red tree".
        var words = command.Trim().Split(' ', 3);
        // Input arrives during a frame, on the main thread.
        Host.Step();
        try
        {
            switch (words[0])
            {
                case "click":
                    var button = Control<Button>(words[1]);
                    if (button.interactable) button.onClick.Invoke();
                    break;
                // Any third word but on turns the toggle off; a missing one throws and is
                // reported.
                case "toggle": Control<Toggle>(words[1]).isOn = words[2] == "on"; break;
                case "select": Control<TMP_Dropdown>(words[1]).value = int.Parse(words[2]); break;
                case "type": Control<TMP_InputField>(words[1]).text = words.Length > 2 ? words[2] : ""; break;
                // The key is held until the end of the first Step in Settle, which clears it after
                // the Update calls.
                case "key": Host.PressKey(Enum.Parse<KeyCode>(words[1])); break;
                case "target":
                    var parts = command.Trim().Split(' ');
                    // The name may hold spaces and the last two words are the position, so "target
                    // Tree 1 1 0" means Tree 1 at (1, 0).
                    string name = string.Join(" ", parts[1..^2]);
                    Dialog.DoTargetMake(WorldObject(name, float.Parse(parts[^2]), float.Parse(parts[^1])), name);
                    break;
                default: return "Unknown command: " + command;
            }
        }
        catch (Exception e)
        {
            // Only errors raised by the command itself land here, and no frames run after them.
            return "Cannot run '" + command + "': " + e.Message;
        }
        Settle();
        return Screen();
    }

    public void Settle()
    {
        Host.Step();
        // Waits at most about 1000 times 10 ms, then goes on even if Host is still busy; the sleep
        // lets answers arrive before the next Step.
        for (int i = 0; i < 1000 && Host.Busy; i++)
        {
            Thread.Sleep(10);
            Host.Step();
        }
    }

    public string Screen()
    {
        var screen = new StringBuilder();
        // Uses activeSelf, so an object inside a closed root is still listed as open.
        screen.AppendLine("open: " + string.Join(", ", Shown.Where(name => Find(name).activeSelf)));
        screen.AppendLine("tabs: " + string.Join(", ", Tabs.Select(name => name + (Control<Button>(name).interactable ? "" : " (off)"))));
        screen.AppendLine("sprite list preview: " + SpriteName(Control<Image>("preview").sprite));
        var model = Control<TMP_Dropdown>("aiUrlDropdown");
        screen.AppendLine($"dialog: input {SpriteName(Control<Image>("inputImage").sprite)}, output {SpriteName(Control<Image>("outputImage").sprite)}, "
            + $"model {model.options[model.value].text}, show prompt {Control<Toggle>("ShowGeneratedPromptToggle").isOn}, "
            + $"multi-select {Control<Toggle>("multiSelectToggle").isOn}, prompt '{Control<TMP_InputField>("promptInput").text}'");
        screen.AppendLine($"dialog texts: '{Control<TMP_Text>("secondaryInputText").text}' '{Control<TMP_Text>("outputText").text}'");
        foreach (var rend in WorldObjects)
        {
            string name = rend.gameObject.GetCleanName();
            var position = rend.transform.position;
            screen.AppendLine($"{name} at ({position.x}, {position.y}): {SpriteName(rend.sprite)}, tile id {Placement.GetCustomSpriteId(name, position.x, position.y)}");
        }
        return screen.ToString();
    }

    private static string SpriteName(Sprite sprite)
    {
        return sprite == null ? "none" : sprite.name == "" ? "generated" : sprite.name;
    }
}
