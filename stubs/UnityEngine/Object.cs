// Stand-in for Unity's Object: names, destroyed-equals-null, Destroy, Instantiate and Find over plain state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        /// <summary>Set once the object is really gone (end of frame after Destroy).</summary>
        [NonSerialized] internal bool destroyed;

        /// <summary>
        /// Still gives the name after the object is destroyed, where Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public virtual string name { get => objName; set => objName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>
        /// Uses the type name without its namespace, where Unity prints the full name, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Destroys at the end of the frame; a GameObject leaves Find* at once.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go) go.pendingDestroy = true;
            PlayerLoop.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in FindAll(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.IsLive || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        public static Object Instantiate(Object original) => Clone(original, null, false, default);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, default);
        /// <summary>
        /// The rotation argument is ignored, since transforms here have no rotation, where Unity
        /// applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position);

        /// <summary>Copies a GameObject (or a component's GameObject) with children and components, remaps
        /// references inside the copy, then awakens it.</summary>
        static Object Clone(Object original, Transform parent, bool placed, Vector3 position)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also copies other Objects, such as a ScriptableObject; here
            // anything that is neither a GameObject nor a component throws ArgumentException.
            if (src == null) throw new ArgumentException("Instantiate: only GameObjects and components are copied here");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> originals = new List<Component>();
            GameObject copy;
            PlayerLoop.deferDepth++;
            try
            {
                copy = CloneTree(src, map, originals);
                foreach (Component c in originals) CopyFields(c, map[c], typeof(Component), map, 0);
                copy.name = src.name + "(Clone)";
                if (parent == null)
                {
                    copy.transform.localPosition = src.transform.position;
                }
                else
                {
                    copy.transform.SetParent(parent, false);
                }
                if (placed) copy.transform.position = position;
            }
            finally
            {
                PlayerLoop.deferDepth--;
            }
            PlayerLoop.Refresh(copy, true);
            return original is Component oc ? (Object)map[oc] : copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> originals)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component cc = c is Transform ? go.transform : go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = cc;
                originals.Add(c);
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map, originals).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly Assembly stubs = typeof(Object).Assembly;

        /// <summary>Copies fields as Unity's serializer would: all of stub types, public/[SerializeField] of game types.</summary>
        static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != stubs && !(IsSerialized(f) && Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v is null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object e in list) nl.Add(CopyValue(e, map, depth));
                return nl;
            }
            if (IsSerializableClass(t) && depth < 8)
            {
                // Builds the copy from the value's runtime type, so a derived instance stays
                // derived, where Unity's serializer, without SerializeReference, rebuilds it as
                // the field's declared type.
                object c = New(t);
                CopyFields(v, c, null, map, depth + 1);
                return c;
            }
            return v;
        }

        internal static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")
            && !typeof(Object).IsAssignableFrom(t);

        /// <summary>
        /// Any struct and any array pass here, where Unity's serializer also wants [Serializable]
        /// on custom structs and skips multidimensional and jagged arrays.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || IsSerializableClass(t);

        internal static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        /// <summary>Gives null public/[SerializeField] List, array and [Serializable]-class fields an empty
        /// instance, as Unity's serializer does.</summary>
        internal static void FillNulls(object o, int depth = 0)
        {
            if (depth > 7) return;
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.IsInitOnly || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft))
                    {
                        object v = New(ft);
                        FillNulls(v, depth + 1);
                        f.SetValue(o, v);
                    }
                }
            }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
