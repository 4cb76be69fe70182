// Stand-in for Unity: Instantiate and the serialization rules; copies the fields Unity would serialise by reflection instead of through the native serializer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The fields Unity serialises on a type: public or [SerializeField], not static/readonly/[NonSerialized], of a serialisable type.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !(t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType, 0))
                        yield return f;
        }

        internal static bool IsSerializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return depth == 0 && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && IsSerializable(t.GetGenericArguments()[0], 1);
            return IsSerializableClass(t);
        }

        internal static bool IsSerializableClass(Type t) =>
            !t.IsAbstract && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
            && t.IsDefined(typeof(SerializableAttribute), false);

        // A new object through its parameterless constructor, or blank when it has none (as Unity's serializer does).
        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        // A copy of a serialised value: new arrays/lists/[Serializable] objects, Object references re-pointed through map.
        internal static object CopyValue(object v, Type declared, IDictionary<object, object> map, int depth)
        {
            if (v == null)
                return depth < 7 && IsSerializableClass(declared) && !declared.IsValueType ? New(declared) : null;
            switch (v)
            {
                case Object o: return map != null && map.TryGetValue(o, out object to) ? to : o;
                case string _: return v;
                case Array a:
                    Type et = a.GetType().GetElementType();
                    Array na = Array.CreateInstance(et, a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
                    return na;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    Type lt = v.GetType().GetGenericArguments()[0];
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) nl.Add(CopyValue(e, lt, map, depth + 1));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsValueType || !IsSerializableClass(t) || depth >= 7) return v;
            object copy = New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        internal static void CopyFields(object src, object dst, IDictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        // Engine components: every field below Component that is not [NonSerialized].
        internal static void CopyEngineFields(Component src, Component dst, IDictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t.Assembly == typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 1));
        }
    }

    internal static class Cloner
    {
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
            if (!src.activeSelf) go.SetActive(false);
            if (src.transform is RectTransform) go.transform.ReplaceWith(new RectTransform());
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) { copy.gameObject = go; go.components.Add(copy); }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            go.transform.Attach(parent);
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        // Copies the given roots (each with its hierarchy) together; references among them point at the copies.
        internal static List<GameObject> CloneAll(IList<GameObject> roots)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var copies = roots.Select(r => CloneTree(r, null, map, pairs)).ToList();
            foreach (var (src, dst) in pairs)
            {
                if (src is MonoBehaviour) Serialization.CopyFields(src, dst, map, 0);
                else Serialization.CopyEngineFields(src, dst, map);
                if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            }
            return copies;
        }

        // Makes copies live: registered in creation order, then Awake + OnEnable on active objects.
        internal static void Activate(IEnumerable<GameObject> roots)
        {
            var all = roots.SelectMany(r => GameObject.Subtree(r, true)).ToList();
            foreach (GameObject g in all) { g.MakeLive(); foreach (Component c in g.components) c.Registered(); }
            foreach (GameObject g in all)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) c.Refresh();
        }

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original is GameObject g ? g : (original as Component)?.gameObject;
            // Objects that are neither GameObjects nor components, such as ScriptableObjects, are
            // rejected here, unlike Unity, whose Instantiate copies those too.
            if (srcGo == null) throw new ArgumentException("The stand-in instantiates GameObjects and components only.");
            GameObject copy = CloneAll(new[] { srcGo })[0];
            copy.name = srcGo.name + "(Clone)";
            Transform t = copy.transform;
            if (parent != null) t.Attach(parent);
            if (placed) { t.position = position; t.rotation = rotation; }
            Activate(new[] { copy });
            if (original is GameObject) return (T)(Object)copy;
            int index = srcGo.components.IndexOf((Component)(Object)original);
            return (T)(Object)copy.components[index];
        }
    }
}
