using System.Collections.Generic;
using UnityEngine;

namespace Version2
{
    /// <summary>
    /// Keeps the custom sprite id of each placed object by its name and position; 0 is the
    /// object's own input image.
    /// </summary>
    public class TilePlacement : MonoBehaviour
    {
        private readonly Dictionary<(string, float, float), int> _customSpriteIds = new();

        public void SetCustomSpriteId(string objectName, float x, float y, int spriteId)
        {
            _customSpriteIds[(objectName, x, y)] = spriteId;
        }

        public int GetCustomSpriteId(string objectName, float x, float y)
        {
            return _customSpriteIds.TryGetValue((objectName, x, y), out int spriteId) ? spriteId : 0;
        }
    }
}
