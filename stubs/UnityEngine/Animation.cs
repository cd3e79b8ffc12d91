// Stand-in of the Unity engine for running the game's scripts outside the engine: Animator and Animation,
// which hold their parameters and state names; no clip is sampled. The animation events of the clip that a
// trigger plays, as a view lists them (Animator.triggerEvents), are sent to the object's scripts at their time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2, BasedOnRenderers = 1 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// Always empty in this stub, whereas Unity lists the clips that the controller uses.
        /// </summary>
        public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        /// <summary>
        /// The event is dropped and never fires here, while Unity adds it to the clip's events.
        /// </summary>
        public void AddEvent(AnimationEvent evt) { }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal float m_NormalizedTime;
        internal float m_Length;
        public int nameHash { get { return m_Name; } }
        public int fullPathHash { get { return m_Name; } }
        public int shortNameHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        /// <summary>
        /// In this stub, speed, tagHash, loop and IsTag are fixed values, while Unity reports the
        /// values of the current state.
        /// </summary>
        public float speed { get { return 1f; } }
        public int tagHash { get { return 0; } }
        public bool loop { get { return false; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Name || Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == m_Name; }
        public bool IsTag(string tag) { return false; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; set; }
        public float weight { get; set; }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash { get { return Animator.StringToHash(name); } }
        public AnimatorControllerParameterType type { get; set; }
    }

    /// <summary>An animation event of the clip that a trigger plays: the function sent at its time into the clip.</summary>
    [Serializable]
    public class AnimatorTriggerEvent
    {
        public string trigger;
        public string functionName;
        public float time;
    }

    public sealed class Animator : Behaviour
    {
        public AnimatorTriggerEvent[] triggerEvents { get; set; }
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly HashSet<int> m_Triggers = new HashSet<int>();
        private int m_State;
        private float m_StateTime;

        /// <summary>
        /// The result differs from Unity's hash, so a hash constant computed by Unity will not
        /// match one made here.
        /// </summary>
        public static int StringToHash(string name)
        {
            // Stable string hash (the engine's is a CRC32; any stable one serves).
            uint h = 2166136261;
            foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
            return unchecked((int)h);
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public int layerCount { get { return 1; } }
        public bool isInitialized { get { return true; } }
        public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }
        public AnimatorControllerParameter[] parameters { get { return new AnimatorControllerParameter[0]; } }

        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        /// <summary>
        /// The value is set at once and dampTime and deltaTime are ignored, while Unity moves the
        /// parameter toward it over time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }
        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// Here a trigger never changes the current state, and it is never consumed, unlike Unity,
        /// where a trigger can start a transition.
        /// </summary>
        public void SetTrigger(int id)
        {
            m_Triggers.Add(id);
            MonoBehaviour receiver = gameObject.GetComponent<MonoBehaviour>();
            if (triggerEvents == null || receiver == null || !gameObject.activeInHierarchy) return;
            foreach (AnimatorTriggerEvent e in triggerEvents)
                if (StringToHash(e.trigger) == id) EngineLoop.StartCoroutine(receiver, SendEvent(e), null);
        }

        // The clip plays from the next frame; its event is sent to the object's scripts once its time has passed.
        private IEnumerator SendEvent(AnimatorTriggerEvent e)
        {
            float due = Time.time + e.time;
            do { yield return null; } while (Time.time < due);
            gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
        }
        public void ResetTrigger(string name) { m_Triggers.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Triggers.Remove(id); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            m_State = stateNameHash;
            m_StateTime = Time.time - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime);
        }
        /// <summary>
        /// CrossFade switches at once and ignores the duration, so IsInTransition stays false,
        /// while Unity blends over the given time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }
        public void CrossFade(int stateNameHash, float transitionDuration, int layer) { Play(stateNameHash, layer); }
        /// <summary>
        /// Rebind, Update and the playback calls do nothing in this stub, unlike Unity.
        /// </summary>
        public void Rebind() { }
        public void Update(float deltaTime) { }
        public void StopPlayback() { }
        public void StartPlayback() { }

        /// <summary>
        /// Length is fixed at 1, and normalizedTime is seconds since Play plus the start value:
        /// after Play(h, 0, 0.25f) and 2 s it reads 2.25, whereas Unity gives a fraction of the
        /// state's length.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = Time.time - m_StateTime, m_Length = 1f };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public bool IsInTransition(int layerIndex) { return false; }
        /// <summary>
        /// Only one layer exists here: its weight is fixed at 1, SetLayerWeight is ignored, and
        /// every index is named Base Layer.
        /// </summary>
        public float GetLayerWeight(int layerIndex) { return 1f; }
        public void SetLayerWeight(int layerIndex, float weight) { }
        public string GetLayerName(int layerIndex) { return "Base Layer"; }
        public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
    }

    public sealed class Avatar : Object { }

    public sealed class AnimationState
    {
        internal Animation m_Owner;
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get; set; } = 1f;
        public float length { get { return clip == null ? 0f : clip.length; } }
        public int layer { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        private string m_Playing;
        private float m_PlayStart;

        // A clip plays for its length (a blank clip ends at once) unless it loops.
        private bool Playing(string name)
        {
            if (m_Playing == null || (name != null && m_Playing != name)) return false;
            AnimationClip c = GetClip(m_Playing) ?? clip;
            WrapMode mode = this[m_Playing] != null && this[m_Playing].wrapMode != WrapMode.Default ? this[m_Playing].wrapMode : (c != null && c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode);
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            return Time.time - m_PlayStart < (c == null ? 0f : c.length);
        }

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public bool isPlaying { get { return Playing(null); } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_States.TryGetValue(name, out s)) return null;
                return s;
            }
        }
        public int GetClipCount() { return m_States.Count; }
        public void AddClip(AnimationClip clip, string newName)
        {
            m_States[newName] = new AnimationState { m_Owner = this, name = newName, clip = clip };
        }
        public void RemoveClip(string clipName) { m_States.Remove(clipName); }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { if (clip == null) return false; m_Playing = clip.name; m_PlayStart = Time.time; return true; }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            if (!m_States.ContainsKey(animation) && (clip == null || clip.name != animation)) return false;
            m_Playing = animation;
            m_PlayStart = Time.time;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        /// <summary>
        /// The animation starts at once, instead of being queued behind the current one as in
        /// Unity.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }
        /// <summary>
        /// Blend does nothing in this stub, while Unity fades the named animation toward the target
        /// weight.
        /// </summary>
        public void Blend(string animation) { }
        public void Blend(string animation, float targetWeight) { }
        public void Blend(string animation, float targetWeight, float fadeLength) { }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        /// <summary>
        /// Rewind and Sample do nothing here, while Unity resets animation times and applies the
        /// current pose.
        /// </summary>
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public bool IsPlaying(string name) { return Playing(name); }
        public IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; tangentMode = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0; }
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public int tangentMode { get; set; }
    }

    // Curve evaluation by cubic Hermite between keys.
    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone(); Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); }
        public AnimationCurve() : this(new Keyframe[0]) { }

        public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone(); Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); } }
        public int length { get { return m_Keys.Length; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        /// <summary>
        /// Unity returns -1 when a key already exists at that time; here the duplicate is added and
        /// the index of the first key at that time is returned.
        /// </summary>
        public int AddKey(Keyframe key)
        {
            List<Keyframe> list = new List<Keyframe>(m_Keys);
            list.Add(key);
            keys = list.ToArray();
            return Array.FindIndex(m_Keys, k => k.time == key.time);
        }
        public void MoveKey(int index, Keyframe key) { m_Keys[index] = key; keys = m_Keys; }
        public void RemoveKey(int index) { List<Keyframe> list = new List<Keyframe>(m_Keys); list.RemoveAt(index); m_Keys = list.ToArray(); }
        public void SmoothTangents(int index, float weight) { }

        /// <summary>
        /// preWrapMode and postWrapMode are ignored: outside the keys the value always clamps to
        /// the end keys, whereas Unity can loop or ping-pong.
        /// </summary>
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < m_Keys.Length - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
                if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
