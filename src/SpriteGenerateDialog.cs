/*
 * Lets the user request AI-generated sprites for a chosen input image, apply them to scene
 * objects, and undo or redo the change. Generation takes one of two paths: DoTargetGenerate for a
 * single renderer handed in by DoTargetMake, or doGenerate for every pooled object matching the
 * selected input image. Both pass a callback to PipelineRequester.LoadImage that picks one
 * returned texture at random, pushes the old sprite onto the undo stack and saves the image
 * through AIDB. The work then finishes in DoHandleGeneration. The target fields _lastRend and
 * _spriteName live from DoTargetMake until the back button or an input-image change clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mirror;

using TMPro;
using Carrot;

using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

using static DrawNewPolygon;

using Random = UnityEngine.Random;

using Version2;

public class SpriteGenerateDialog : MonoBehaviour
{
    [SerializeField] Button backButton;
    [SerializeField] public Button nextButton;

    [SerializeField] public Text currentText;
    [SerializeField] Toggle enableAI;
    [SerializeField] public Transform buttonLocation;
    [SerializeField] public TMP_InputField promptInput;
    [SerializeField] public Toggle multiSelectToggle;
    [SerializeField] Toggle useCORS;
    [SerializeField] TMP_Dropdown aiUrlDropdown;
    [SerializeField] public Toggle ShowGeneratedPromptToggle;
    [SerializeField] GameObject generatedPromptObj;
    [SerializeField] TMP_Text generatedPromptText;
    [SerializeField] Image inputImage;
    [SerializeField] Image outputImage;
    [SerializeField] TMP_Dropdown inputImagesDropdown;
    [SerializeField] Button generateButton;
    [SerializeField] TMP_Text secondaryInputText;
    [SerializeField] TMP_Text outputText;

    [SerializeField] Toggle aiENableToggle;
    [SerializeField] Button undoButton, redoButton, generateDescriptionButton;
    [SerializeField] AITileData tileData;

    /// <summary>
    /// Remembers the prompt toggle's state while the colour changer option (dropdown index 1)
    /// forces the toggle off, so the state can be restored when the user leaves that option.
    /// </summary>
    private bool _prevPromptVal = false;
    /// <summary>
    /// Set only by doGenerate and cleared when its callback runs; the generate button ignores
    /// presses while it is true.
    /// </summary>
    private bool _generating = false;

    /// <summary>
    /// Undo and redo stacks. Each entry holds a pool name, an object name and a sprite to restore.
    /// Moving an entry between stacks swaps that sprite with the one currently shown, so the same
    /// entry can be replayed back and forth.
    /// </summary>
    private Stack<AIActions> _actions = new();
    private Stack<AIActions> _undoneActions = new();

    /// <summary>
    /// Single-object target set by DoTargetMake; while it is non-null, the generate button takes
    /// the single-object path.
    /// </summary>
    SpriteRenderer _lastRend;
    string _spriteName = string.Empty;

    void Start()
    {
        //Get and assign images
        List<TMP_Dropdown.OptionData> inputImageList = new List<TMP_Dropdown.OptionData>();

        // Option labels are the input image names; SetInputImage and getInputData later find the
        // image by matching this label text, not by index.
        for (int i = 0; i < tileData.InputImages.Length; i++)
        {
            inputImageList.Add(new TMP_Dropdown.OptionData(tileData.InputImages[i].Name));
        }

        inputImagesDropdown.AddOptions(inputImageList);
        inputImagesDropdown.value = 0;
        SetInputImage();

        _prevPromptVal = ShowGeneratedPromptToggle.isOn;

        aiUrlDropdown.onValueChanged.AddListener(delegate { colourChangeToggleUpdate(); });
        // While the colour changer option is selected the prompt toggle cannot be turned on.
        // Forcing it back to false fires this listener once more, and that second call changes
        // nothing.
        ShowGeneratedPromptToggle.onValueChanged.AddListener(delegate
        {
            if (aiUrlDropdown.value == 1) ShowGeneratedPromptToggle.isOn = false;
        });

        // Closing drops any single-object target, so the next opening does not regenerate an old
        // renderer.
        backButton.onClick.AddListener(() =>
        {
            ClearDoTargetMake();
            gameObject.SetActive(false);
        });

        // A new input image invalidates the single-object target, so the target is cleared before
        // the preview is refreshed.
        inputImagesDropdown.onValueChanged.AddListener(
            delegate
            {
                ClearDoTargetMake();
                SetInputImage();
            }
        );

        // Takes the single-object path when a target exists or multi-select is off.
        // DoTargetGenerate returns at once without a target, so with multi-select off and no
        // target a press does nothing.
        generateButton.onClick.AddListener(() =>
        {
            if (_generating) return;
            if (_lastRend != null || !multiSelectToggle.isOn) DoTargetGenerate();
            else doGenerate();
        });

        undoButton.onClick.AddListener(() =>
        {
            // When the local player has SyncEditing, undo is delegated to it (true here, false
            // from redo) and the local stacks are not touched.
            var sync = NetworkClient.localPlayer.GetComponent<SyncEditing>();

            if (sync != null)
            {
                sync.DoAction(true);
            }
            else
            {
                if (_actions.Count > 0)
                {
                    AIActions action = _actions.Pop();
                    List<SpriteRenderer> rends = new();
                    // Searches every pool without stopping, so if several pools share the name,
                    // the objects of the last one are used.
                    for (int i = 0; i < PipelineRequester.Instance.objectPools.Count; i++)
                    {
                        if (action.PoolName == PipelineRequester.Instance.objectPools[i].data.name)
                        {
                            rends = PipelineRequester.Instance.objectPools[i].getObjectsOfName(action.ObjectName);
                        }
                    }
                    // If no object matches, the popped action is discarded rather than moved to
                    // the redo stack.
                    if (rends.Count > 0)
                    {
                        // Example: the renderers show sprite B and the action holds A. After this
                        // block they show A and the action holds B, ready for redo to swap them
                        // back.
                        Sprite tempSprite = rends[0].sprite;
                        for (int i = 0; i < rends.Count; i++)
                        {
                            rends[i].sprite = action.PrevSprite;
                        }
                        outputImage.sprite = action.PrevSprite;
                        action.PrevSprite = tempSprite;
                        _undoneActions.Push(action);
                    }
                }
            }
        });

        // Mirror of undo: pops from _undoneActions, performs the same sprite swap and pushes the
        // entry back onto _actions.
        redoButton.onClick.AddListener(() =>
        {
            var sync = NetworkClient.localPlayer.GetComponent<SyncEditing>();

            if (sync != null)
            {
                sync.DoAction(false);
            }
            else
            {
                if (_undoneActions.Count > 0)
                {
                    AIActions action = _undoneActions.Pop();
                    List<SpriteRenderer> rends = new();
                    for (int i = 0; i < PipelineRequester.Instance.objectPools.Count; i++)
                    {
                        if (action.PoolName == PipelineRequester.Instance.objectPools[i].data.name)
                        {
                            rends = PipelineRequester.Instance.objectPools[i].getObjectsOfName(action.ObjectName);

                        }
                    }
                    if (rends.Count > 0)
                    {
                        Sprite tempSprite = rends[0].sprite;
                        for (int i = 0; i < rends.Count; i++)
                        {
                            rends[i].sprite = action.PrevSprite;
                        }
                        outputImage.sprite = action.PrevSprite;
                        action.PrevSprite = tempSprite;
                        _actions.Push(action);
                    }
                }
            }
        });

        // The description button is optional, so its listener is hooked only when one is assigned.
        if (generateDescriptionButton)
        {
            generateDescriptionButton.onClick.AddListener(() =>
            {
                var inputData = getInputData();
                PipelineRequester.Instance.GenerateDescription(inputData.Type, promptInput.text, inputData.Name);
            });
        }
    }

    /// <summary>
    /// Generates for every pooled object whose name matches the selected input image, and returns
    /// without a request when no input image matches the dropdown label.
    /// </summary>
    void doGenerate()
    {
        var inputData = getInputData();
        if (inputData == null) return;
        _generating = true;
        PipelineRequester.LoadImageCallback callback = delegate (TextureObject[] textures, string[] b64Strings)
        {
            // Cleared first, so the button works again even when no object matches below.
            _generating = false;

            // Random.Range with int arguments excludes the upper bound, so the index stays within
            // the returned arrays.
            int randomIndex = UnityEngine.Random.Range(0, textures.Length);
            Texture2D tex = textures[randomIndex].texture;

            Sprite createdSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            outputImage.sprite = createdSprite;
            var rends = new List<SpriteRenderer>();
            for (int i = 0; i < PipelineRequester.Instance.objectPools.Count; i++)
            {
                // The pool name is the input name with digits removed and trimmed, while objects
                // are looked up by the full name. For example, "Rock 2" matches pool "Rock", and
                // objects named "Rock 2" are fetched.
                if (Regex.Replace(inputData.Name, @"\d", string.Empty).Trim() == PipelineRequester.Instance.objectPools[i].data.name)
                    rends = PipelineRequester.Instance.objectPools[i].getObjectsOfName(inputData.Name);
            }

            // Nothing is applied, recorded or saved when no object matches. The new sprite reaches
            // the objects only after SaveSprite reports an id, through DoHandleGeneration.
            if (rends.Count > 0)
            {
                // Records the first object's current sprite as the undo target before any change.
                _actions.Push(new AIActions(Regex.Replace(inputData.Name, @"\d", string.Empty).Trim(), inputData.Name, rends[0].sprite));

                AIDB.Instance.SaveSprite(
                    "1234",
                    b64Strings[randomIndex],
                    1,
                    createdSprite.texture.width,
                    createdSprite.texture.height,
                    rends[0].gameObject.GetCleanName(),
                    "1",
                    (spriteId) =>
                    {
                        Debug.Log("rends " + rends.Count + " - " + spriteId.id + " - " + createdSprite);
                        DoHandleGeneration(rends, spriteId, createdSprite);
                    }
                );
            }
        };

        // Finds the selected image's position in Item5 to read the matching Item3 and Item4
        // values, truncated to int. If the name is absent, index stays 0 and the first entry is
        // used.
        var inputImages = PipelineRequester.Instance.pipelineInfoData.getAllInputImages(inputData.Type);
        int index = 0;

        for (int i = 0; i < inputImages.Item5.Length; i++)
        {
            if (inputImages.Item5[i] == inputData.Name)
            {
                index = i;
                break;
            }
        }

        (int, int)[] objScales = new (int, int)[] { ((int)inputImages.Item3[index], (int)inputImages.Item4[index]) };
        Debug.Log("dada2");
        // Uses the prompt field text as typed; DoTargetGenerate builds its prompt differently.
        PipelineRequester.Instance.LoadImage(inputData.Name, inputData.URL, objScales, promptInput.text, callback, inputData.Type, "none", 7.5f, 0.8f, "asset", false);
    }

    void SetInputImage()
    {
        // Looks the image up by the visible option label; with no match, the current preview
        // sprite is left as is.
        string selectedImageName = inputImagesDropdown.options[inputImagesDropdown.value].text;
        for (int i = 0; i < tileData.InputImages.Length; i++)
        {
            if (tileData.InputImages[i].Name == selectedImageName)
            {
                inputImage.sprite = tileData.InputImages[i].Sprite;
                return;
            }
        }
    }

    public InputImageData getInputData()
    {
        // Returns the first input image whose name equals the selected label, or null when none
        // does.
        string selectedImageName = inputImagesDropdown.options[inputImagesDropdown.value].text;
        for (int i = 0; i < tileData.InputImages.Length; i++)
        {
            if (tileData.InputImages[i].Name == selectedImageName)
            {
                return tileData.InputImages[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Switching to index 1 saves the prompt toggle's state and turns it off; switching to any
    /// other index restores the saved state. Example: toggle on, choose 1 gives off with true
    /// saved, then choose 0 turns it on again.
    /// </summary>
    void colourChangeToggleUpdate()
    {
        if (aiUrlDropdown.value == 1)
        {
            _prevPromptVal = ShowGeneratedPromptToggle.isOn;
            ShowGeneratedPromptToggle.isOn = false;
        }
        else
        {
            ShowGeneratedPromptToggle.isOn = _prevPromptVal;
        }
    }

    /// <summary>
    /// Indices 0 and 2 share MODEL_URL; every other index gets COLOUR_SHIFT_URL.
    /// </summary>
    public string getModelURL()
    {
        int num = aiUrlDropdown.value;
        if (num == 0 || num == 2)
        {
            return ConstantVars.MODEL_URL;
        }
        else
        {
            return ConstantVars.COLOUR_SHIFT_URL;
        }
    }

    public bool aiIsEnabled()
    {
        return aiENableToggle.isOn;
    }

    /// <summary>
    /// These checks and getModelURL share one index meaning: 0 isMagendaModel, 1 colour changer, 2
    /// tile model.
    /// </summary>
    public bool isColourChangerOn()
    {
        return aiUrlDropdown.value == 1;
    }

    public bool isTileModel()
    {
        return aiUrlDropdown.value == 2;
    }

    public bool isMagendaModel()
    {
        return aiUrlDropdown.value == 0;
    }


    private void Update()
    {
        // Each press of K flips the visibility of the buttonLocation object.
        if (Input.GetKeyDown(KeyCode.K))
        {
            buttonLocation.gameObject.SetActive(!buttonLocation.gameObject.activeSelf);
        }
    }

    public void ShowGeneratedPrompt(string inputText, string text)
    {
        // Shows the prompt field text followed by _spriteName with digits removed, e.g. "red" and
        // "Rock 3" give "red Rock". The label shows this built string in place of the text passed
        // in.
        inputText = promptInput.text + " " + Regex.Replace(_spriteName, @"\d", string.Empty).Trim();
        secondaryInputText.text = inputText;
        outputText.text = text;
    }

    public void CloseGeneratedPrompt()
    {
        // Clears generatedPromptText only; the labels filled by ShowGeneratedPrompt keep their
        // text.
        generatedPromptText.text = string.Empty;
    }

    public void AddAIAction(string poolName, string objectName, Sprite prevSprite)
    {
        // Lets other code record an undoable sprite change on the local undo stack; the redo stack
        // is left as it is.
        _actions.Push(new AIActions(poolName, objectName, prevSprite));
    }

    /// <summary>
    /// Selects the option whose label equals spriteName exactly, shows the dialog, then stores the
    /// target. The fields are set last because changing the dropdown value fires its listener,
    /// which clears the target.
    /// </summary>
    public void DoTargetMake(SpriteRenderer lastRend, string spriteName)
    {
        for (int i = 0; i < inputImagesDropdown.options.Count; i++)
        {
            //getCleanName doesn't remove numbers
            if (inputImagesDropdown.options[i].text == spriteName)
            {
                inputImagesDropdown.value = i;
                break;
            }
        }

        gameObject.SetActive(true);

        ClearDoTargetMake();
        _lastRend = lastRend;
        _spriteName = spriteName;
    }

    /// <summary>
    /// Regenerates only the object set by DoTargetMake; does nothing without one.
    /// </summary>
    void DoTargetGenerate()
    {
        //Start the generation process
        SpriteRenderer rend = _lastRend;
        // Copies the target into locals, so the callback keeps this request's renderer even if the
        // fields change before the request returns.
        string spriteName = _spriteName;
        if (rend == null) return;

        // The GameObject tag serves as the pipeline type and is also appended to the prompt.
        string type = rend.gameObject.tag;
        PipelineRequester.LoadImageCallback callback = delegate (TextureObject[] textures, string[] b64Strings)
        {
            int randomIndex = UnityEngine.Random.Range(0, textures.Length);
            Texture2D tex = textures[randomIndex].texture;

            Sprite createdSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            // The pool name drops the digits; the cleaned name with digits is the object name for
            // undo.
            var cleanSpriteName = spriteName.GetCleanName();
            // Captured before the sprite is replaced below, so undo restores the previous sprite.
            _actions.Push(new AIActions(Regex.Replace(cleanSpriteName, @"\d", string.Empty).Trim(), cleanSpriteName, rend.sprite));

            // Unlike doGenerate, this path applies the sprite at once; DoHandleGeneration applies
            // it again after the save.
            rend.sprite = createdSprite;
            outputImage.sprite = createdSprite;

            AIDB.Instance.SaveSprite(
                "1234",
                b64Strings[randomIndex],
                1,
                createdSprite.texture.width,
                createdSprite.texture.height,
                rend.gameObject.GetCleanName(),
                "1",
                (spriteId) =>
                {
                    DoHandleGeneration(new List<SpriteRenderer> { rend }, spriteId, createdSprite);
                }
            );
        };

        // Uses the first entry for this type (Item1[0] as the URL, Item3[0] and Item4[0]), not the
        // dropdown selection.
        var currentData = PipelineRequester.Instance.pipelineInfoData.getAllInputImages(type);

        (int, int)[] objScales = new (int, int)[] { ((int)currentData.Item3[0], (int)currentData.Item4[0]) };
        Debug.Log("dada3");

        // The prompt comes from PipelineRequester.GetPromptText plus the tag, not from
        // promptInput.
        PipelineRequester.Instance.LoadImage(spriteName, currentData.Item1[0], objScales, PipelineRequester.Instance.GetPromptText + " " + type, callback, type, "none", 7.5f, 0.8f, "asset", false);
    }

    /// <summary>
    /// Applies the sprite, records the saved id per position in the current biome, and sends the
    /// positions to other editors as JSON when the player has SyncEditing.
    /// </summary>
    void DoHandleGeneration(List<SpriteRenderer> rends, SpriteId spriteId, Sprite sprite)
    {
        var sync = NetworkClient.localPlayer.GetComponent<SyncEditing>();

        var editedTiles = new List<AIData>();

        // Reads rends[0], so callers pass a non-empty list: doGenerate checks the count first, and
        // DoTargetGenerate passes exactly one renderer.
        var objectName = rends[0].gameObject.GetCleanName();

        var builder = WorldBuilder.Instance;

        TilePlacement currentBiome = builder.CurrentBiome as TilePlacement;

        for (int i = 0; i < rends.Count; i++)
        {
            rends[i].sprite = sprite;
            // The id is stored in the current biome keyed by clean object name and world x and y.
            currentBiome.SetCustomSpriteId(rends[i].gameObject.GetCleanName(), rends[i].transform.position.x, rends[i].transform.position.y, spriteId.id);
            // Positions are collected so one JSON message covers every renderer.
            editedTiles.Add(new AIData(rends[i].transform.position.x, rends[i].transform.position.y));
        }

        // Without SyncEditing the change stays local.
        if (sync != null) sync.EditAITexture(JsonConvert.SerializeObject(editedTiles), objectName, spriteId.id);
    }

    /// <summary>
    /// Resets the target to none; the generate button then chooses its path from the multi-select
    /// toggle alone.
    /// </summary>
    private void ClearDoTargetMake()
    {
        _lastRend = null;
        _spriteName = string.Empty;
    }
}
