// Stand-in for the Unity engine's built-in components (UnityEngine, UnityEngine.AI, UnityEngine.UI
// and UnityEngine.EventSystems). They keep plain state and draw, sound and move nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        D,
        S,
        W,
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name) => state == name;
    }

    /// <summary>
    /// Stands in for the animator controller: Play(name), and a bool or trigger set true, enter
    /// the state of that name, telling the behaviours that the host put on it.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public float speed = 1;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;

        internal override void Cloned()
        {
            bools = new Dictionary<string, bool>(bools);
            behaviours = new List<StateMachineBehaviour>(behaviours);
        }

        public void Play(string stateName) => Enter(stateName, true);

        public void SetTrigger(string name) => Enter(name, true);

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value)
            {
                Enter(name, false);
            }
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        void Enter(string stateName, bool again)
        {
            if (stateName != state || again)
            {
                if (state != null)
                {
                    foreach (StateMachineBehaviour behaviour in behaviours)
                    {
                        behaviour.OnStateExit(this, new AnimatorStateInfo(state), 0);
                    }
                }
                state = stateName;
                foreach (StateMachineBehaviour behaviour in behaviours)
                {
                    behaviour.OnStateEnter(this, new AnimatorStateInfo(state), 0);
                }
            }
        }
    }

    public class AnimationClip : Object
    {
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        string playing;

        public bool isPlaying => playing != null;

        /// <summary>
        /// Both Play overloads only record a name, and nothing clears it, so isPlaying stays true
        /// after the first call; in Unity it turns false once the animation ends.
        /// </summary>
        public void Play() => playing = clip ? clip.name : string.Empty;

        public void Play(string animation) => playing = animation;

        public bool IsPlaying(string name) => playing == name;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, whereas Unity's AudioSource turns it false by
        /// itself when the clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public class Collider : Behaviour
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class Material : Object
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        public int vertexCount => vertices.Length;

        /// <summary>
        /// Joins the instances' vertices, each moved by its instance's matrix.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true)
        {
            vertices = combine.SelectMany(c => c.mesh.vertices.Select(v => c.transform.MultiplyPoint3x4(v))).ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public Material[] materials = new Material[1];

        public Material material
        {
            get { return materials[0]; }
            set { materials[0] = value; }
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Keeps its destination and path state; it does not move the object.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed, stoppingDistance;
        public Vector3 destination;

        public bool hasPath { get; private set; }

        /// <summary>
        /// This always returns true and sets hasPath at once, whereas in Unity the call can return
        /// false and hasPath stays false while the path is pending.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
