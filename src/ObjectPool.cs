using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the placed objects of one kind as children; data's name is the kind, e.g. "Tree".
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public ScriptableObject data;

    public List<SpriteRenderer> getObjectsOfName(string objectName)
    {
        var rends = new List<SpriteRenderer>();
        for (int i = 0; i < transform.childCount; i++)
        {
            var obj = transform.GetChild(i).gameObject;
            if (obj.GetCleanName() == objectName)
            {
                rends.Add(obj.GetComponent<SpriteRenderer>());
            }
        }
        return rends;
    }
}
