/*
 * Keeps sprite edits of tiles in step across editors through Mirror. EditAITexture and DoAction
 * are commands that run on the server. They record each tile's sprite id before and after an edit,
 * move edits between the undo and redo stacks, and broadcast each tile's new id with RpcSetTile.
 * Each client stores the id in the current biome's TilePlacement and sets the sprite: id 0
 * restores the input image, and other ids are loaded from the sprite store.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mirror;
using Newtonsoft.Json;
using UnityEngine;
using Version2;
using Tile = (float x, float y, int before, int after);

/// <summary>
/// Shares sprite edits between editors: the server keeps the undo history and tells every client
/// which sprite id each tile has.
/// </summary>
public class SyncEditing : NetworkBehaviour
{
    // Server side: each tile's current id, and the edits that undo and redo move between.
    private readonly Dictionary<(string, float, float), int> _tileIds = new();
    private readonly Stack<(string objectName, List<Tile> tiles)> _undoEdits = new();
    private readonly Stack<(string objectName, List<Tile> tiles)> _redoEdits = new();

    [Command]
    public void EditAITexture(string tilesJson, string objectName, int spriteId)
    {
        var tiles = new List<Tile>();
        foreach (var tile in JsonConvert.DeserializeObject<List<AIData>>(tilesJson))
        {
            // A tile never set gives before 0, so undoing its first edit restores the input image.
            _tileIds.TryGetValue((objectName, tile.x, tile.y), out int before);
            tiles.Add((tile.x, tile.y, before, spriteId));
        }
        _undoEdits.Push((objectName, tiles));
        // A new edit empties redo, so redo after undo then a new edit does nothing.
        _redoEdits.Clear();
        SendTiles(objectName, tiles, false);
    }

    [Command]
    public void DoAction(bool undo)
    {
        var from = undo ? _undoEdits : _redoEdits;
        if (from.Count == 0) return;

        var edit = from.Pop();
        (undo ? _redoEdits : _undoEdits).Push(edit);
        SendTiles(edit.objectName, edit.tiles, undo);
    }

    private void SendTiles(string objectName, List<Tile> tiles, bool undo)
    {
        foreach (var tile in tiles)
        {
            int spriteId = undo ? tile.before : tile.after;
            _tileIds[(objectName, tile.x, tile.y)] = spriteId;
            RpcSetTile(objectName, tile.x, tile.y, spriteId);
        }
    }

    [ClientRpc]
    private void RpcSetTile(string objectName, float x, float y, int spriteId)
    {
        var currentBiome = WorldBuilder.Instance.CurrentBiome as TilePlacement;

        // The editor that made the edit already shows it.
        if (currentBiome.GetCustomSpriteId(objectName, x, y) == spriteId) return;

        currentBiome.SetCustomSpriteId(objectName, x, y, spriteId);
        if (spriteId == 0)
        {
            var inputImage = Array.Find(PipelineRequester.Instance.pipelineInfoData.tileData.InputImages, image => image.Name == objectName);
            SetSprite(objectName, x, y, inputImage.Sprite);
        }
        else
        {
            AIDB.Instance.LoadSprite(spriteId, sprite => SetSprite(objectName, x, y, sprite));
        }
    }

    private static void SetSprite(string objectName, float x, float y, Sprite sprite)
    {
        // Removes digits, so "Tree 2" gives the pool name "Tree".
        string poolName = Regex.Replace(objectName, @"\d", string.Empty).Trim();
        foreach (var pool in PipelineRequester.Instance.objectPools)
        {
            if (pool.data.name != poolName) continue;
            foreach (var rend in pool.getObjectsOfName(objectName))
            {
                if (rend.transform.position.x == x && rend.transform.position.y == y) rend.sprite = sprite;
            }
        }
    }
}
