// Stand-in for Unity's SerializeField; the host sets such fields by name.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
