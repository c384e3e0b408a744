// Stand-in for the Unity engine's player loop, time, scenes and application (UnityEngine and
// UnityEngine.SceneManagement). EngineHost is the host's side: it holds the scene builders and
// runs one frame per call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Builds the scene of each build index; the host fills it.
        /// </summary>
        public static Action[] scenes = new Action[0];
        /// <summary>
        /// Every object of the loaded scenes, active or not; Application.Quit sets running false.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool running = true;
        internal static double now;
        internal static int activeScene, frame;
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Routine> routines = new List<Routine>();
        static bool loading;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int wakeFrame;
            public double wakeAt;
        }

        /// <summary>
        /// One frame: time moves by deltaTime times the time scale, then Start, Update, due Invokes,
        /// coroutines and scene loads.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            // Only Start, Update, Invoke, coroutine and load steps run here, so behaviours never
            // receive FixedUpdate or LateUpdate, which Unity also calls each frame.
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            now += Time.deltaTime;
            MonoBehaviour[] behaviours = objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var invoke in invokes.Where(i => i.due <= now).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.owner)
                {
                    Call(invoke.owner, invoke.method);
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && routine.wakeFrame <= frame && routine.wakeAt <= now)
                {
                    Step(routine);
                }
            }
            foreach (AsyncOperation load in loads.ToArray())
            {
                if (load.progress < 0.9f)
                {
                    // Progress climbs 0.3 per frame, 0 to 0.3 to 0.6 to 0.9 with Math.Min
                    // absorbing float error, so the scene is built in the fourth frame at the
                    // earliest. Unity's progress follows the real loading instead.
                    load.progress = Math.Min(0.9f, load.progress + 0.3f);
                }
                else if (load.allowSceneActivation)
                {
                    loads.Remove(load);
                    LoadScene(load.sceneIndex);
                    load.progress = 1;
                    load.isDone = true;
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.wakeFrame = frame + 1;
            // WaitForEndOfFrame, and any other yielded value such as a nested coroutine, only
            // waits until the next frame here. In Unity, WaitForEndOfFrame resumes late in the
            // same frame, and yielding a started coroutine waits for it to end.
            routine.wakeAt = routine.body.Current is WaitForSeconds wait ? now + wait.seconds : 0;
        }

        /// <summary>
        /// Destroys the scene's objects, then builds scene index and wakes its active objects.
        /// </summary>
        internal static void LoadScene(int index)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent == null)
                {
                    DestroyObject(gameObject);
                }
            }
            invokes.Clear();
            routines.Clear();
            activeScene = index;
            loading = true;
            try
            {
                scenes[index]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent == null && gameObject.activeSelf)
                {
                    Activation(gameObject, true);
                }
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (loading)
            {
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour && behaviour.isActiveAndEnabled)
            {
                Call(behaviour, "OnEnable");
            }
        }

        /// <summary>
        /// The object and its active children turn on or off: Awake and OnEnable, or OnDisable and
        /// the end of their coroutines.
        /// </summary>
        internal static void Activation(GameObject gameObject, bool active)
        {
            if (loading)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active)
                {
                    Wake(behaviour);
                }
                else
                {
                    routines.RemoveAll(r => ReferenceEquals(r.owner, behaviour));
                    if (behaviour.enabled)
                    {
                        Call(behaviour, "OnDisable");
                    }
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activation(child.gameObject, active);
                }
            }
        }

        internal static void DestroyObject(GameObject gameObject)
        {
            if (gameObject)
            {
                if (gameObject.activeInHierarchy)
                {
                    Activation(gameObject, false);
                }
                gameObject.transform.parentTransform?.children.Remove(gameObject.transform);
                MarkDestroyed(gameObject);
            }
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>
        /// Calls the named method, private or not, of the most derived class that declares it.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string method, object argument = null)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.DoNotWrapExceptions;
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo found = type.GetMethod(method, flags);
                if (found != null)
                {
                    found.Invoke(behaviour, flags, null, found.GetParameters().Length == 0 ? null : new[] { argument }, null);
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the object with its children and components. References inside the copied tree
        /// point to the copies, and arrays are copied.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, copies);
            foreach (Component component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Array array)
                        {
                            array = (Array)array.Clone();
                            for (int i = 0; i < array.Length; i++)
                            {
                                if (array.GetValue(i) is Object element && copies.TryGetValue(element, out object elementCopy))
                                {
                                    array.SetValue(elementCopy, i);
                                }
                            }
                            field.SetValue(component, array);
                        }
                        else if (value is Object && copies.TryGetValue(value, out object valueCopy))
                        {
                            field.SetValue(component, valueCopy);
                        }
                    }
                }
                component.Cloned();
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
            {
                Activation(copy, true);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, isStatic = original.isStatic, activeSelf = original.activeSelf };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component componentCopy = (Component)component.Copy();
                copy.Attach(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in original.transform.children)
            {
                Transform childCopy = CopyTree(child.gameObject, copies).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float time => (float)EngineHost.now;

        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// Quit only clears running, and frames keep running if the host still calls RunFrame;
        /// Unity's Application.Quit ends the player.
        /// </summary>
        public static void Quit() => EngineHost.running = false;
    }

    public class AsyncOperation
    {
        internal int sceneIndex;
        public bool allowSceneActivation = true;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineHost.activeScene };

        /// <summary>
        /// The load happens at once here: the old roots are destroyed and the new scene is built
        /// before the call returns. In Unity the load completes in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.LoadScene(sceneBuildIndex);

        /// <summary>
        /// Progress rises over frames to 0.9; the scene loads once allowSceneActivation is true.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation load = new AsyncOperation { sceneIndex = sceneBuildIndex };
            EngineHost.loads.Add(load);
            return load;
        }
    }
}
