// Stand-in for Unity's objects and components (GameObject, Transform, MonoBehaviour, Camera, Renderer, ...).
// Not Unity: just what the scripts and the player call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                // The object is destroyed at once, unlike Unity, which destroys after the current
                // Update loop. A component passed in is ignored, where Unity would remove it.
                EngineLoop.Destroy(gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject gameObject)
            {
                gameObject.keptOnLoad = true;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal bool destroyed;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            EngineLoop.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.Added(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Searches this object and all its children, inactive ones too.
        public T GetComponentInChildren<T>()
        {
            // This differs from Unity, whose default GetComponentInChildren skips inactive
            // objects.
            return Descendants().SelectMany(o => o.components.OfType<T>()).FirstOrDefault();
        }

        internal IEnumerable<GameObject> Descendants()
        {
            yield return this;
            foreach (Transform child in transform)
            {
                foreach (GameObject gameObject in child.gameObject.Descendants())
                {
                    yield return gameObject;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            List<MonoBehaviour> wereActive = Descendants().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.gameObject.activeInHierarchy).ToList();
            // Deactivating calls no OnDisable here, unlike Unity.
            active = value;
            EngineLoop.Activated(Descendants().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.gameObject.activeInHierarchy && !wereActive.Contains(b)));
        }

        // The active object of that name.
        public static GameObject Find(string name)
        {
            return EngineLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Position and rotation ignore the parent, so moving a parent does not move its children,
        /// unlike Unity.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        // The child at that path ("A/B"), inactive ones too.
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Rect rect { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled calls neither OnEnable nor OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class Material
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f);
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class PhysicMaterial
    {
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
    }

    public class SphereCollider : Component
    {
        public PhysicMaterial material { get; } = new PhysicMaterial();
    }

    public class Animator : Behaviour
    {
        static readonly List<string> stateNames = new List<string>();

        // The state the last CrossFade went to.
        public string stateName { get; private set; }

        public static int StringToHash(string name)
        {
            // Ids are the registration order 0, 1, 2 shared by all animators, not Unity's hash of
            // the name, so the values differ from Unity's.
            if (!stateNames.Contains(name))
            {
                stateNames.Add(name);
            }
            return stateNames.IndexOf(name);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration)
        {
            stateName = stateNames[stateHashName];
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays to the console: each sound is a line, and the source plays while the clip lasts.
    public class AudioSource : Behaviour
    {
        float playingUntil = -1f;

        public AudioClip clip { get; set; }

        public bool isPlaying { get { return Time.time < playingUntil; } }

        /// <summary>
        /// volumeScale is ignored and no audio plays; only the clip's name is printed.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("sound: " + clip.name);
            playingUntil = Time.time + clip.length;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so adding the script adds no required component, unlike Unity.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
