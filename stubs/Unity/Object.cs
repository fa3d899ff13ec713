// Stand-in for Unity's UnityEngine.Object: only the members that the project calls.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; } = "";

        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null);

        // Fresh components of the original's types, so no event is shared.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.parent = parent;
            foreach (var component in original.components)
            {
                if (component is not Transform) clone.AddComponent(component.GetType());
            }
            clone.SetActive(original.activeSelf);
            return clone;
        }
    }
}
