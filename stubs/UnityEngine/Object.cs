// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;

        string m_Name = "";
        internal int id = ++lastId;
        internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return exists != null; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && other != null) return false;
            return this == o;
        }

        public override int GetHashCode() { return id; }

        // Copies a prefab or scene object: its whole hierarchy, each component with its serialized field values
        // (references into the copied hierarchy point to the copies). Called with a component, returns the copy's one.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            if (original is Component) source = ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyObject(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            Engine.Wake(root);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.active = source.active;
            Transform t = copy.transform, s = source.transform;
            t.SetParentRaw(parent);
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            map[source] = copy;
            map[s] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(k);
                map[c] = k;
            }
            foreach (Transform child in s.children) CopyObject(child.gameObject, t, map);
            return copy;
        }

        // What Unity serializes: every field of the engine's own components, the public fields of game scripts.
        static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!standIn && !f.IsPublic)) continue;
                    object value;
                    if (CopyValue(f.GetValue(source), standIn, map, out value)) f.SetValue(copy, value);
                }
            }
        }

        static bool CopyValue(object value, bool standIn, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped)) copy = mapped;
                return true;
            }
            if (value is Delegate) return false;
            Type type = value.GetType();
            if (!standIn && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return true;
            }
            return standIn;
        }

        // Takes effect at the end of the frame (or of the scene load), as in Unity.
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        // Keeps the object's hierarchy across Application.LoadLevel; as in Unity, only a root object can be kept.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component) go = ((Component)target).gameObject;
            go.keepOnLoad = true;
        }
    }
}
