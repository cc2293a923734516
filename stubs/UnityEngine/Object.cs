// A stand-in for the Unity engine: not Unity, only the object model that the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Host.Copy(source);
            if (original is GameObject)
            {
                return copy as T;
            }
            // Only this one object and its own components are copied. Children are not, unlike
            // Unity, which copies the whole hierarchy. The copy's name also stays null, where
            // Unity appends "(Clone)".
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Host.Destroy(obj, Time.time + t);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool destroyed;
        internal bool clone;
        public string tag = "Untagged";

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.Objects.Where(o => o.tag == tag).ToArray();
        }

        /// <summary>
        /// This only sets the flag. Unity would also call OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal Component CopyTo(GameObject copy)
        {
            Component clone = (Component)MemberwiseClone();
            clone.owner = copy;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// This returns nothing, unlike Unity, which returns a Coroutine that can be stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Resume(this, routine);
        }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // A child follows its parent's position; rotation and scale are not passed on.
    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 local;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform = value;
                position = world;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Moves in world space: the scripts translate unrotated objects, or along z only.
        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            // This adds to the stored Euler angles, whereas Unity composes rotations in local
            // space, so the two differ once more than one axis turns.
            rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle));
        }
    }
}
