// Stand-in for Unity (not the real engine): Instantiate's copy. A GameObject is cloned with its children and
// components; the scripts' serialized fields (public or [SerializeField]) are copied as Unity's serializer
// would, and references into the cloned hierarchy are pointed at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly StubAssembly = typeof(Object).Assembly;
        static readonly HashSet<Type> CoreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject), typeof(Transform), typeof(ScriptableObject)
        };

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                copy.Wake();
                return copy;
            }
            if (!(original is GameObject) && !(original is Component))
            {
                Object plain = original.Copy();
                plain.name = original.name + "(Clone)";
                return plain;
            }

            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = Build(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) CopyComponent(c, (Component)pair.Value, map);

            if (parent != null) root.transform.SetParentQuiet(parent);
            if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
            else if (parent != null && worldSpace)
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            if (root.activeInHierarchy) Wake(root);
            return map[original];
        }

        static GameObject Build(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActiveQuiet(false);
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component copy = c is Transform && c.GetType() == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy != go.transform) go.AttachClone(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed) continue;
                GameObject childCopy = Build(child.gameObject, map);
                childCopy.transform.SetParentQuiet(go.transform);
            }
            return go;
        }

        static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) EngineLoop.Awaken(c);
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform ft) ((Transform)to).CopyLocal(ft);
            if (from is Behaviour fb) ((Behaviour)to).SetEnabledQuiet(fb.enabled);
            CopyFields(from, to, map);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (CoreTypes.Contains(t)) continue;
                bool stub = t.Assembly == StubAssembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsNotSerialized) continue;
                    if (!stub && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth, stub));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.Assembly == StubAssembly || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool stub)
        {
            switch (value)
            {
                // A null field stays null in the clone, whereas Unity's serializer gives a null
                // array, List or [Serializable] class field an empty instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Delegate _: return value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || depth > 8) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, stub), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1, stub));
                return copy;
            }
            // Dictionary is marked [Serializable], so it passes the test and is copied entry by
            // entry with its keys shared; Unity's serializer skips Dictionary fields, so a Unity
            // clone keeps whatever the field initializer made.
            if (value is IDictionary dict && !(value is ISerializationCallbackReceiver))
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, depth + 1, stub);
                return copy;
            }
            if (type.IsValueType && type.Assembly == StubAssembly) return value;
            if (!stub && !Serializable(type)) return null;
            if (value is ISerializationCallbackReceiver before) before.OnBeforeSerialize();
            object result = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, result, map, depth + 1);
            if (result is ISerializationCallbackReceiver after) after.OnAfterDeserialize();
            return result;
        }
    }

    public partial class Object
    {
        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            return copy;
        }
    }
}
