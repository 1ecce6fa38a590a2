// Stands in for part of the Unity engine: built-in components that only hold their state
// (Camera, Renderer, SpriteRenderer, Animator, ParticleSystem, Rigidbody2D, Canvas, CanvasGroup).
using System.Collections.Generic;

namespace UnityEngine
{
    // A camera showing the screen one to one: a screen point is the world point.
    public class Camera : Behaviour
    {
        // The first active camera tagged "MainCamera" in the scene.
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.RootObjects)
                {
                    Camera camera = Find(root.transform);
                    if (camera != null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        static Camera Find(Transform t)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return null;
            }
            Camera camera = t.GetComponent<Camera>();
            if (camera != null && camera.enabled && t.gameObject.tag == "MainCamera")
            {
                return camera;
            }
            foreach (Transform child in t)
            {
                camera = Find(child);
                if (camera != null)
                {
                    return camera;
                }
            }
            return null;
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material instanced;

        // The renderer's own copy of its material, made on first use.
        public Material material
        {
            get
            {
                if (instanced == null)
                {
                    instanced = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    sharedMaterial = instanced;
                }
                return instanced;
            }
            set
            {
                sharedMaterial = instanced = value;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // Keeps its parameters. The host may give it animation events (AddEvent): a trigger then sends
    // its message to the GameObject on the next frame.
    public class Animator : Behaviour
    {
        [SerializeField] List<string> eventTriggers = new List<string>();
        [SerializeField] List<string> eventMessages = new List<string>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        // Engine-only.
        public void AddEvent(string trigger, string message)
        {
            eventTriggers.Add(trigger);
            eventMessages.Add(message);
        }

        // No animation is drawn.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            for (int i = 0; i < eventTriggers.Count; i++)
            {
                if (eventTriggers[i] == name)
                {
                    string message = eventMessages[i];
                    Engine.Post(() =>
                    {
                        if (this && enabled && gameObject.activeInHierarchy)
                        {
                            gameObject.SendMessage(message);
                        }
                    });
                }
            }
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    // No physics: a move lands at once.
    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}
