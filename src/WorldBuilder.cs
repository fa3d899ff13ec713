/*
 * Holds the current biome; SyncEditing casts it to TilePlacement, reaching it through Instance.
 */
using UnityEngine;

namespace Version2
{
    public class WorldBuilder : MonoBehaviour
    {
        public static WorldBuilder Instance;

        public MonoBehaviour CurrentBiome;

        void Awake()
        {
            Instance = this;
        }
    }
}
