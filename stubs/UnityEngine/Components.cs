// Stand-in for the Unity engine's built-in components that the game's scripts use: Animator (keeps the
// bools it is given, plain state info), AudioSource, AudioClip, AudioListener, Rigidbody and Collider.
// No animation, sound or physics: the host's part delivers triggers and animation events by SendMessage.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string currentState = "";

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentState);
        public bool IsInTransition(int layerIndex) => false;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public float normalizedTime => 1;
        public bool IsName(string name) => state == name;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public void AddForce(Vector3 force) { }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }
}
