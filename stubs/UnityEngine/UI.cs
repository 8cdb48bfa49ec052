// Stand-in for the Unity engine (not rebuilt): the UI pieces, pointer events and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Text : Graphic {
        public string text = "";
    }

    /// <summary>A disabled Button takes no click.</summary>
    public class Button : Behaviour {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveAllListeners() => listeners.Clear();
            public void Invoke() {
                foreach (Action call in listeners.ToList()) call();
            }
        }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem {
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>True while the press is on a UI object.</summary>
        public bool IsPointerOverGameObject(int pointerId) => EngineHost.pointerTarget != null;
    }

    public class PointerEventData { }

    public interface IPointerDownHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex { get; internal set; }
        public GameObject[] GetRootGameObjects() {
            int index = buildIndex;
            return EngineHost.objects.Where(g => !g.destroyed && g.transform.parent == null && g.sceneIndex == index).ToArray();
        }
    }

    /// <summary>Loads at the end of the frame: the old scene's objects go, then the host builds the new one.</summary>
    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineHost.LoadedScene };
        public static void LoadScene(int sceneBuildIndex) => EngineHost.pendingLoad = sceneBuildIndex;
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) {
            EngineHost.asyncScene = sceneBuildIndex;
            return EngineHost.pendingAsync = new AsyncOperation();
        }
    }
}
