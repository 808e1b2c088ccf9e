// Stand-in for Unity's UI, events and scene loading: the components keep what the game sets, and
// a button's onClick runs its listeners when the host clicks it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(call => call());
        internal UnityEvent Copy() => new UnityEvent { listeners = listeners.ToList() };
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.black;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick { get; set; } = new Events.UnityEvent();
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the scene goes, but for DontDestroyOnLoad objects, and the named one is built.</summary>
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;
    }
}
