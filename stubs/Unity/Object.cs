// Stand-in for Unity's UnityEngine.Object: only the members that the project calls.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; } = "";

        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null);

        /// <summary>
        /// A new object with a fresh component of each of the original's component types, so no
        /// event is shared with the original.
        /// </summary>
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
