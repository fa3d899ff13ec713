// Stand-in for Unity's UnityEvent: only the members that the project calls.
namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private UnityAction _listeners;

        public void AddListener(UnityAction call)
        {
            _listeners += call;
        }

        public void Invoke()
        {
            _listeners?.Invoke();
        }
    }
}
