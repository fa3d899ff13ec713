/*
 * Talks to the image pipeline over HTTP. LoadImage posts a generation request to the URL the
 * dialog chooses, turns each base64 image of the answer into a texture, and hands both forms to
 * the callback. GenerateDescription asks for a description and shows it in the dialog. Both go
 * through Request, which shares one HttpClient and gives null on any failure, so callers simply
 * stop. Awake puts the instance in Instance, through which SyncEditing reaches the object pools
 * and the tile data.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Sends generation and description requests to the image pipeline.
/// </summary>
public class PipelineRequester : MonoBehaviour
{
    public static PipelineRequester Instance;

    public delegate void LoadImageCallback(TextureObject[] textures, string[] b64Strings);

    public List<ObjectPool> objectPools = new();
    public PipelineInfoData pipelineInfoData;

    [SerializeField] SpriteGenerateDialog dialog;

    private static readonly HttpClient _client = new();

    public string GetPromptText => dialog.promptInput.text;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Asks the selected model for images; the callback gets them as textures and as base64 PNGs.
    /// </summary>
    public async void LoadImage(string name, string url, (int, int)[] sizes, string prompt, LoadImageCallback callback,
        string type, string negativePrompt, float guidance, float strength, string style, bool tiling)
    {
        string json = await Request(dialog.getModelURL(),
            new { name, url, sizes, prompt, type, negativePrompt, guidance, strength, style, tiling });
        // A failed request ends here without calling back.
        if (json == null) return;

        var answer = JsonConvert.DeserializeAnonymousType(json, new { images = new string[0], prompt = "" });
        var textures = Array.ConvertAll(answer.images, image => new TextureObject { texture = TextureFromBase64(image) });
        callback(textures, answer.images);

        // Runs after the callback; the dialog then shows the sent prompt next to the one the
        // pipeline answered with.
        if (dialog.ShowGeneratedPromptToggle.isOn)
        {
            dialog.ShowGeneratedPrompt(prompt, answer.prompt);
        }
    }

    public async void GenerateDescription(string type, string prompt, string name)
    {
        string json = await Request(ConstantVars.DESCRIPTION_URL, new { type, prompt, name });
        if (json == null) return;

        dialog.ShowGeneratedPrompt(prompt, JsonConvert.DeserializeAnonymousType(json, new { description = "" }).description);
    }

    public static Texture2D TextureFromBase64(string image)
    {
        // The 2 by 2 size is a placeholder that LoadImage replaces with the decoded image's size.
        var texture = new Texture2D(2, 2);
        texture.LoadImage(Convert.FromBase64String(image));
        return texture;
    }

    /// <summary>
    /// POSTs body as JSON, or GETs when it is null; a failure is logged and gives null.
    /// </summary>
    public static async Task<string> Request(string url, object body = null)
    {
        try
        {
            var response = body == null
                ? await _client.GetAsync(url)
                : await _client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));
            // A non-success status throws, so it also ends in the null below.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
        catch (Exception e)
        {
            Debug.LogError("Request to " + url + " failed: " + e.Message);
            return null;
        }
    }
}
