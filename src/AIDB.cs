/*
 * Saves a sprite to the sprite store and reads one back by id, both through
 * PipelineRequester.Request. Awake puts the instance in Instance, through which other classes
 * reach it. Both methods call their callback only when the request succeeds; on failure Request
 * gives null and the callback never runs.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Saves generated sprites to the sprite store and loads them back by id.
/// </summary>
public class AIDB : MonoBehaviour
{
    public static AIDB Instance;

    void Awake()
    {
        Instance = this;
    }

    public async void SaveSprite(string worldId, string image, int version, int width, int height, string objectName,
        string userId, Action<SpriteId> callback)
    {
        string json = await PipelineRequester.Request(ConstantVars.SPRITE_STORE_URL,
            new { worldId, image, version, width, height, objectName, userId });
        if (json == null) return;

        callback(JsonConvert.DeserializeObject<SpriteId>(json));
    }

    public async void LoadSprite(int id, Action<Sprite> callback)
    {
        string json = await PipelineRequester.Request(ConstantVars.SPRITE_STORE_URL + "/" + id);
        if (json == null) return;

        // The store's answer must carry the base64 image in a field named image.
        var texture = PipelineRequester.TextureFromBase64(JsonConvert.DeserializeAnonymousType(json, new { image = "" }).image);
        callback(Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
    }
}
