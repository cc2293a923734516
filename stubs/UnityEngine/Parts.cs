// A stand-in for the Unity engine: not Unity. These parts only hold what the scripts set or call;
// nothing is rendered, played, animated or moved by physics.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Linear between its keys, and clamped at the ends.
    public class AnimationCurve
    {
        Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class AudioSource : Behaviour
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

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
        }
    }

    public class SpringJoint2D : Behaviour
    {
        public Vector2 connectedAnchor;
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    // A blank placeholder with a name.
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    // A box of the given size around its object's position, for 2D trigger contacts.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision
    {
    }

    public struct AnimatorStateInfo
    {
    }
}
