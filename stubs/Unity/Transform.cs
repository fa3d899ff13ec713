// Stand-in for Unity's Transform: only the members that the project calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private readonly List<Transform> _children = new();
        private Transform _parent;

        public Vector3 position { get; set; }

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?._children.Remove(this);
                _parent = value;
                _parent?._children.Add(this);
            }
        }

        public int childCount => _children.Count;

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public Transform Find(string childName)
        {
            // Matches only direct children by exact name; Unity's Find also takes slash-separated
            // paths.
            return _children.Find(child => child.gameObject.name == childName);
        }
    }
}
