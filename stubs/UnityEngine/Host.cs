// A stand-in for the Unity engine: not Unity, the host's part that Unity does for the scripts.
// A program registers scenes that it builds in code, presses keys and steps frames with a given
// deltaTime; each frame calls Start and Update, resumes coroutines, reports 2D trigger contacts,
// applies Destroy and loads a scene asked for by SceneManager.LoadScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static string next;

        public static string scene { get; private set; }

        // The active objects of the scene.
        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(o => o.activeInHierarchy); }
        }

        // The active objects of the scene that Instantiate made.
        public static int Spawned
        {
            get { return Objects.Count(o => o.clone); }
        }

        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        // Starts a new game on the named scene, at time 0.
        public static void Play(string name)
        {
            Time.time = 0f;
            Load(name);
        }

        // An object of the scene, with a Transform at the position and the given components.
        public static GameObject Create(Vector3 position, params Type[] components)
        {
            GameObject created = Prefab(components);
            created.transform.position = position;
            objects.Add(created);
            return created;
        }

        // An object that is not part of the scene, to be copied by Instantiate.
        public static GameObject Prefab(params Type[] components)
        {
            GameObject created = new GameObject();
            created.components.Add(new Transform());
            foreach (Type type in components)
            {
                created.components.Add((Component)Activator.CreateInstance(type));
            }
            created.components.ForEach(c => c.owner = created);
            return created;
        }

        // The given keys, or with none another key, are down in the next frame only.
        public static void Press(params KeyCode[] keys)
        {
            Input.down = keys;
            Input.anyKeyDown = true;
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started).ToList())
            {
                if (Live(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started).ToList())
            {
                if (Live(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (!Live(coroutine.owner))
                {
                    coroutines.Remove(coroutine);
                }
                else if (Time.time >= coroutine.wake)
                {
                    coroutines.Remove(coroutine);
                    Resume(coroutine.owner, coroutine.routine);
                }
            }
            Touch();
            foreach (var destroy in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(destroy);
                if (destroy.target is Component component)
                {
                    component.gameObject.components.Remove(component);
                }
                else
                {
                    ((GameObject)destroy.target).destroyed = true;
                }
            }
            objects.RemoveAll(Gone);
            Input.down = new KeyCode[0];
            Input.anyKeyDown = false;
            if (next != null)
            {
                Load(next);
            }
        }

        internal static GameObject Copy(GameObject source)
        {
            GameObject copy = new GameObject { clone = true, tag = source.tag, active = source.active };
            foreach (Component component in source.components)
            {
                Component clone = component.CopyTo(copy);
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            objects.Add(copy);
            return copy;
        }

        internal static void Destroy(Object target, float due)
        {
            destroys.Add((target, due));
        }

        // Runs a coroutine to its next yield; a WaitForSeconds holds it that long, anything else a frame.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                {
                    WaitForSeconds wait = routine.Current as WaitForSeconds;
                    coroutines.Add((owner, routine, Time.time + (wait == null ? 0f : wait.seconds)));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        static void Load(string name)
        {
            next = null;
            objects = new List<GameObject>();
            coroutines.Clear();
            destroys.Clear();
            contacts.Clear();
            scene = name;
            scenes[name]();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects.SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        static bool Gone(GameObject o)
        {
            return o.destroyed || (o.transform.parent != null && Gone(o.transform.parent.gameObject));
        }

        static bool Live(MonoBehaviour behaviour)
        {
            GameObject o = behaviour.gameObject;
            return behaviour.enabled && o.activeInHierarchy && !Gone(o) && o.components.Contains(behaviour);
        }

        // Two colliders touch when their boxes overlap in x and y; z is ignored, as in 2D physics.
        // Each new contact calls OnTriggerEnter2D on the behaviours of both objects.
        static void Touch()
        {
            List<Collider2D> colliders = Objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 a = colliders[i].transform.position;
                    Vector3 b = colliders[j].transform.position;
                    if (Math.Abs(a.x - b.x) * 2 < colliders[i].size.x + colliders[j].size.x && Math.Abs(a.y - b.y) * 2 < colliders[i].size.y + colliders[j].size.y)
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now.Where(pair => !contacts.Contains(pair)).ToList())
            {
                foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(behaviour, "OnTriggerEnter2D", b);
                }
                foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(behaviour, "OnTriggerEnter2D", a);
                }
            }
            contacts = now;
        }

        // Calls a script's message method if it has one; as in Unity, an exception in it is
        // written out and the frame goes on.
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
    }
}
