// Stand-in for Unity's Object: names, null checks that see destroyed objects, Destroy, Instantiate (cloning with
// Unity's serialization rules) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.comps.OfType<T>().FirstOrDefault(c => !c.destroyed && (c as Component).gameObject.activeInHierarchy);

        // Copies the hierarchy of original (a GameObject or one of its components): new instances by their
        // constructors, then the serialized fields, with references inside the hierarchy pointed at the copies;
        // Awake and OnEnable run at once on an active clone.
        static Object Clone(Object original)
        {
            // A PhysicsMaterial2D or other Object that is neither a GameObject nor a Component
            // fails this cast here, though Unity's Instantiate clones any Object.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            foreach (Transform t in source.transform.Tree())
            {
                var copy = new GameObject(t.gameObject.name) { layer = t.gameObject.layer, tag = t.gameObject.tag };
                copy.self = t.gameObject.self;
                map[t.gameObject] = copy;
                map[t] = copy.transform;
                if (t != source.transform) copy.transform.Link((Transform)map[t.parent]);
                foreach (Component c in t.gameObject.comps.Where(c => !(c is Transform)))
                    map[c] = Engine.Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (var pair in map)
                if (pair.Key is Component)
                    foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                        f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));

            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position; // a root clone, where the original is in the world
            root.transform.localRotation = source.transform.rotation;
            Engine.Refresh(root);
            return map[original];
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Unity's rule: public fields not [NonSerialized] and [SerializeField] ones, of a type Unity serializes.
        static FieldInfo[] SerializedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                                    && Serializable(f.FieldType)));
                fieldCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        /// <summary>
        /// Jagged and multidimensional arrays pass as serialized here; Unity skips them, like other
        /// nested containers.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
                : t != typeof(object) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            // Null stays null here, where Unity's serializer gives the clone an empty array, list
            // or class instance.
            if (value is null) return null;
            Type t = value.GetType();
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Namespace == "UnityEngine")) return value;
            if (value is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList l)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in l) n.Add(Copy(e, map));
                return n;
            }
            // Copying by runtime type keeps a derived instance whole; Unity serializes a plain
            // field by its declared type and drops the extra data.
            object copy = t.IsValueType ? value : Activator.CreateInstance(t, true); // a boxed struct is already a copy
            foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, Copy(f.GetValue(value), map));
            return copy;
        }
    }
}
