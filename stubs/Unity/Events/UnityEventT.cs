// Stand-in for Unity's UnityEvent<T0>: only the members that the project calls.
namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private UnityAction<T0> _listeners;

        public void AddListener(UnityAction<T0> call)
        {
            _listeners += call;
        }

        public void Invoke(T0 arg0)
        {
            _listeners?.Invoke(arg0);
        }
    }
}
