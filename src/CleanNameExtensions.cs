using UnityEngine;

public static class CleanNameExtensions
{
    public static string GetCleanName(this GameObject gameObject)
    {
        return gameObject.name.GetCleanName();
    }

    /// <summary>
    /// Drops Unity's "(Clone)" suffix; digits stay, e.g. "Tree 2(Clone)" becomes "Tree 2".
    /// </summary>
    public static string GetCleanName(this string name)
    {
        return name.Replace("(Clone)", string.Empty).Trim();
    }
}
