// Stand-in for Unity's engine (UnityEngine): objects, components, the transform hierarchy and
// MonoBehaviour with its messages, invokes and coroutines. The frame loop that drives them is
// StandIn.RunFrame (Loop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string name_;
        internal bool destroyed_;

        public string name
        {
            get { return this is Component c && c.gameObject_ != null ? c.gameObject_.name_ : name_; }
            set
            {
                if (this is Component c && c.gameObject_ != null) c.gameObject_.name_ = value;
                else name_ = value;
            }
        }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed_; }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        /// <summary>
        /// Equality here is by reference only, so a destroyed object's Equals(null) is false. In
        /// Unity, Object.Equals also treats a destroyed object as equal to null, the same way the
        /// == operator above does.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>
        /// The body is empty, so the call has no effect in this stub. In Unity it keeps the root
        /// object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return Scene.Clone(go);
            if (original is Component component)
            {
                GameObject clone = Scene.Clone(component.gameObject);
                return clone.components_[component.gameObject.components_.IndexOf(component)];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.name_ = original.name_ + "(Clone)";
            return copy;
        }

        /// <summary>Active objects only; the array has the asked element type, so "as T[]" works.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Scene.objects_)
            {
                if (go.destroyed_ || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components_)
                {
                    if (!c.destroyed_ && type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            Array array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
            return (Object[])array;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            return found.Length > 0 ? (T)found[0] : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_.transform; } }

        public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool enabled_ = true;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (this is MonoBehaviour mb && gameObject_ != null && !gameObject_.constructing_) Scene.Refresh(mb);
            }
        }

        public bool isActiveAndEnabled { get { return enabled_ && gameObject_ != null && gameObject_.activeInHierarchy; } }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner_;
        internal readonly Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
        internal object waitFor_;
        internal bool done_;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken_;
        internal bool started_;
        internal bool live_;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner_ = this };
            coroutine.stack_.Push(routine);
            Scene.coroutines_.Add(coroutine);
            Scene.Step(coroutine);
            return coroutine;
        }

        public void Invoke(string methodName, float time) { Scene.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scene.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { Scene.invokes_.RemoveAll(i => i.owner_ == (object)this && i.method_ == methodName); }

    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components_ = new List<Component>();
        private bool activeSelf_ = true;
        internal bool constructing_;
        private Transform transform_;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform_ = new Transform { gameObject_ = this };
            components_.Add(transform_);
            Scene.objects_.Add(this);
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform { get { return transform_; } }

        public bool activeSelf { get { return activeSelf_; } }

        public bool activeInHierarchy
        {
            get { return activeSelf_ && !destroyed_ && (transform_.parent_ == null || transform_.parent_.gameObject_.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            activeSelf_ = value;
            Scene.RefreshTree(transform_);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject_ = this;
            if (component is Transform replacement)
            {
                // A RectTransform takes the place of the plain Transform, keeping its place in the tree.
                replacement.CopyFrom(transform_);
                components_[components_.IndexOf(transform_)] = replacement;
                transform_ = replacement;
                return replacement;
            }
            components_.Add(component);
            if (component is MonoBehaviour mb && !constructing_) Scene.Refresh(mb);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components_)
            {
                if (!c.destroyed_ && c is T found) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Inactive children, and this object when inactive, are searched as well, and so are
        /// destroyed children still in children_. Unity's GetComponentInChildren, called without
        /// includeInactive, returns a component only from an active GameObject.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform_.children_)
            {
                found = child.gameObject_.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>An active object by name, or by a path of names such as "Parent/Child".</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Scene.objects_)
            {
                if (go.destroyed_ || !go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.transform_;
                bool match = true;
                for (int i = path.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent_;
                    match = t != null && t.gameObject_.name == path[i];
                }
                if (match) return go;
            }
            return null;
        }

        /// <summary>Calls the named method, public or not, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components_.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed_) continue;
                MethodInfo method = Scene.FindMethod(mb.GetType(), methodName);
                if (method == null) continue;
                received = true;
                object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
                Scene.Call(mb, method, args);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Transform : Component
    {
        internal Transform parent_;
        internal readonly List<Transform> children_ = new List<Transform>();
        private Vector3 localPosition_ = Vector3.zero;
        private Quaternion localRotation_ = Quaternion.identity;
        private Vector3 localScale_ = Vector3.one;

        public Vector3 localPosition { get { return localPosition_; } set { localPosition_ = value; } }
        public Quaternion localRotation { get { return localRotation_; } set { localRotation_ = value; } }
        public Vector3 localScale { get { return localScale_; } set { localScale_ = value; } }

        public Transform parent { get { return parent_; } set { SetParent(value); } }

        public int childCount { get { return children_.Count; } }
        public Transform GetChild(int index) { return children_[index]; }

        public Vector3 position
        {
            get { return parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_); }
            set { localPosition_ = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent_ == null ? localRotation_ : parent_.rotation * localRotation_; }
            set { localRotation_ = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale { get { return parent_ == null ? localScale_ : Vector3.Scale(parent_.lossyScale, localScale_); } }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Unscale(Quaternion.Inverse(rotation) * (point - position), lossyScale);
        }

        private static Vector3 Unscale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (parent_ != null) parent_.children_.Remove(this);
            parent_ = parent;
            if (parent_ != null) parent_.children_.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale_ = Unscale(worldScale, parent_ == null ? Vector3.one : parent_.lossyScale);
            }
            if (gameObject_ != null && !gameObject_.constructing_) Scene.RefreshTree(this);
        }

        internal void CopyFrom(Transform other)
        {
            localPosition_ = other.localPosition_;
            localRotation_ = other.localRotation_;
            localScale_ = other.localScale_;
            parent_ = other.parent_;
            if (parent_ != null) parent_.children_[parent_.children_.IndexOf(other)] = this;
            children_.AddRange(other.children_);
            foreach (Transform child in children_) child.parent_ = this;
        }
    }

    /// <summary>
    /// rect is a plain field that callers set directly, and GetWorldCorners uses whatever was
    /// assigned to it. Unity's RectTransform.rect is read-only and computed from the anchors, pivot
    /// and size.
    /// </summary>
    public class RectTransform : Transform
    {
        /// <summary>The rectangle in local space, as the layout would give it.</summary>
        public Rect rect;

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            fourCornersArray[0] = TransformPoint(new Vector3(rect.x, rect.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(rect.x, rect.y + rect.height, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(rect.x + rect.width, rect.y, 0f));
        }
    }

    /// <summary>The objects alive in the scene and the engine's bookkeeping for scripts.</summary>
    internal static class Scene
    {
        internal sealed class PendingInvoke
        {
            internal MonoBehaviour owner_;
            internal string method_;
            internal float due_;
            internal float repeat_;
        }

        internal static readonly List<GameObject> objects_ = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines_ = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes_ = new List<PendingInvoke>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods_ = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in objects_.ToArray())
            {
                foreach (Component c in go.components_.ToArray())
                {
                    if (c is MonoBehaviour mb) yield return mb;
                }
            }
        }

        /// <summary>Awake once the object is active, then OnEnable or OnDisable as the state changes.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject_;
            bool active = !mb.destroyed_ && go != null && go.activeInHierarchy;
            if (active && !mb.awoken_)
            {
                mb.awoken_ = true;
                Send(mb, "Awake");
            }
            bool live = active && mb.enabled && !mb.destroyed_ && go.activeInHierarchy;
            if (live && !mb.live_)
            {
                mb.live_ = true;
                Send(mb, "OnEnable");
            }
            else if (!live && mb.live_)
            {
                mb.live_ = false;
                Send(mb, "OnDisable");
            }
            if (!go.activeInHierarchy) coroutines_.RemoveAll(c => c.owner_ == (object)mb);
        }

        internal static void RefreshTree(Transform root)
        {
            foreach (Component c in root.gameObject_.components_.ToArray())
            {
                if (c is MonoBehaviour mb) Refresh(mb);
            }
            foreach (Transform child in root.children_.ToArray()) RefreshTree(child);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (methods_.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods_[(type, name)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message, object argument = null)
        {
            MethodInfo method = FindMethod(mb.GetType(), message);
            if (method == null) return;
            Call(mb, method, method.GetParameters().Length == 0 ? null : new object[] { argument });
        }

        /// <summary>A script's exception is logged and the frame goes on, as in Unity.</summary>
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes_.Add(new PendingInvoke { owner_ = owner, method_ = method, due_ = Time.time + time, repeat_ = repeat });
        }

        internal static void RunInvokes()
        {
            foreach (PendingInvoke invoke in invokes_.ToArray())
            {
                if (!invokes_.Contains(invoke)) continue;
                if (invoke.owner_ == null)
                {
                    invokes_.Remove(invoke);
                    continue;
                }
                if (invoke.due_ > Time.time) continue;
                if (invoke.repeat_ > 0f) invoke.due_ += invoke.repeat_;
                else invokes_.Remove(invoke);
                MethodInfo method = FindMethod(invoke.owner_.GetType(), invoke.method_);
                if (method == null) Debug.LogError("Trying to Invoke method: " + invoke.owner_.GetType().Name + "." + invoke.method_ + " couldn't be called.");
                else Call(invoke.owner_, method, null);
            }
        }

        /// <summary>Runs a coroutine until it yields something to wait for: null waits a frame, a WWW
        /// until it is done, an IEnumerator (an operation or a nested routine) until it ends.</summary>
        internal static void Step(Coroutine coroutine)
        {
            while (!coroutine.done_)
            {
                if (coroutine.owner_ == null)
                {
                    coroutine.done_ = true;
                    break;
                }
                object wait = coroutine.waitFor_;
                if (wait is WWW www && !www.isDone) return;
                if (wait is Coroutine other && !other.done_) return;
                coroutine.waitFor_ = null;
                IEnumerator top = coroutine.stack_.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    coroutine.done_ = true;
                    break;
                }
                if (!moved)
                {
                    coroutine.stack_.Pop();
                    if (coroutine.stack_.Count == 0) coroutine.done_ = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    coroutine.stack_.Push(nested);
                    continue;
                }
                coroutine.waitFor_ = current;
                return;
            }
            coroutines_.Remove(coroutine);
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines_.ToArray())
            {
                if (!coroutines_.Contains(coroutine)) continue;
                Step(coroutine);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children_.ToArray()) DestroyNow(child.gameObject_);
                go.SetActive(false);
                foreach (Component c in go.components_.ToArray()) DestroyComponent(c);
                if (go.transform.parent_ != null) go.transform.parent_.children_.Remove(go.transform);
                go.destroyed_ = true;
                objects_.Remove(go);
            }
            else if (obj is Component component)
            {
                if (component is Transform) DestroyNow(component.gameObject_);
                else
                {
                    component.gameObject_.components_.Remove(component);
                    DestroyComponent(component);
                }
            }
            else obj.destroyed_ = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live_)
                {
                    mb.live_ = false;
                    Send(mb, "OnDisable");
                }
                if (mb.awoken_) Send(mb, "OnDestroy");
                invokes_.RemoveAll(i => i.owner_ == (object)mb);
                coroutines_.RemoveAll(co => co.owner_ == (object)mb);
            }
            c.destroyed_ = true;
        }

        /// <summary>Instantiate: a new object of each script with its serialized (public) fields copied;
        /// references into the copied hierarchy point at the copies, as in Unity.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject clone = CloneTree(original, null, map, pairs);
            clone.name = original.name + "(Clone)";
            foreach ((Component source, Component copy) in pairs) CopyFields(source, copy, map);
            foreach (Object o in map.Values)
            {
                if (o is GameObject go) go.constructing_ = false;
            }
            RefreshTree(clone.transform);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject clone = new GameObject(original.name);
            clone.constructing_ = true;
            if (!original.activeSelf) clone.SetActive(false);
            map[original] = clone;
            foreach (Component c in original.components_)
            {
                if (c.destroyed_) continue;
                Component copy;
                if (c is Transform t)
                {
                    copy = t is RectTransform ? clone.AddComponent(t.GetType()) : clone.transform;
                    ((Transform)copy).localPosition = t.localPosition;
                    ((Transform)copy).localRotation = t.localRotation;
                    ((Transform)copy).localScale = t.localScale;
                    if (parent != null) ((Transform)copy).SetParent(parent, false);
                }
                else copy = clone.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in original.transform.children_) CloneTree(child.gameObject_, clone.transform, map, pairs);
            return clone;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            bool script = source is MonoBehaviour;
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                // For scripts only public fields are copied. Unity also copies private fields
                // marked SerializeField, which keep their starting value here. Public readonly
                // fields are copied too, though Unity does not serialize readonly fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity copies what it serializes: public fields of scripts, all state of engine parts.
                    // What a script does not serialize keeps the value its new object starts with.
                    if (script && (!f.IsPublic || f.IsNotSerialized)) continue;
                    object value;
                    if (TryCopy(f.GetValue(source), map, script, out value)) f.SetValue(copy, value);
                }
            }
        }

        private static bool TryCopy(object value, Dictionary<Object, Object> map, bool script, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) copy = mapped;
                return true;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array items = (Array)array.Clone();
                for (int i = 0; i < items.Length; i++)
                {
                    object item;
                    if (TryCopy(array.GetValue(i), map, script, out item)) items.SetValue(item, i);
                }
                copy = items;
                return true;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList items = (IList)Activator.CreateInstance(type);
                foreach (object entry in list)
                {
                    object item;
                    items.Add(TryCopy(entry, map, script, out item) ? item : null);
                }
                copy = items;
                return true;
            }
            if (value is IDictionary dictionary)
            {
                if (script) return false;
                IDictionary entries = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary) entries[entry.Key] = entry.Value;
                copy = entries;
                return true;
            }
            if (!script) return true;
            if (!type.IsSerializable || value is Delegate) return false;
            copy = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object item;
                if (TryCopy(f.GetValue(value), map, true, out item)) f.SetValue(copy, item);
            }
            return true;
        }
    }
}
