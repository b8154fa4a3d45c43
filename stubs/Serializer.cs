// Stand-in of Unity's serializer as Instantiate and scene loading use it: serialized fields are
// copied deep, references into the copied hierarchy point at the copies, null fields get defaults.
// Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer, selfActive = source.selfActive };
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component copy = go.AddComponent(c.GetType());
                map[c] = copy;
                if (c is Transform t) go.transform.CopyPose(t);
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral)
                        yield return f;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // Structs are returned as they are, so Object references inside a serializable struct
            // still point at the originals. Unity points them at the clones.
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            // Unity does not serialize delegate fields, so its clone leaves them unset. Here the
            // delegate is kept, or rebound to the cloned target.
            if (value is Delegate d)
            {
                if (d.Target is Object t && map.TryGetValue(t, out Object to))
                    return Delegate.CreateDelegate(d.GetType(), to, d.Method);
                return d;
            }
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>Null serialized fields get what Unity's serializer would give them.</summary>
        internal static void Defaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false))
                    f.SetValue(c, Activator.CreateInstance(t, true));
            }
        }
    }
}
