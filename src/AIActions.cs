/*
 * Holds a pool name, an object name and that object's previous sprite, all settable after
 * construction.
 */
using UnityEngine;

public class AIActions
{
    public string PoolName { get; set; }
    public string ObjectName { get; set; }
    public Sprite PrevSprite { get; set; }

    public AIActions(string poolName, string objectName, Sprite prevSprite)
    {
        PoolName = poolName;
        ObjectName = objectName;
        PrevSprite = prevSprite;
    }
}
