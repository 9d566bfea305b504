// Engine stand-in internals: Instantiate's copy of a hierarchy with serialized fields and references remapped into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_plans = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> s_serializable = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneHierarchy(go, placed, position, rotation, null);
            if (original is Component component)
            {
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                CloneHierarchy(component.m_gameObject, placed, position, rotation, map);
                return map[component];
            }
            Object copy = original.CloneAsset();
            copy.m_name = original.m_name + "(Clone)";
            return copy;
        }

        private static GameObject CloneHierarchy(GameObject original, bool placed, Vector3 position, Quaternion rotation,
            Dictionary<Object, Object> map)
        {
            map ??= new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component original, Component clone)>();
            GameObject root = CloneObject(original, null, map, pairs);
            root.m_name = original.m_name + "(Clone)";
            Transform t = root.m_transform;
            t.m_localPosition = placed ? position : original.m_transform.position;
            t.m_localRotation = placed ? rotation : original.m_transform.rotation;
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (var (from, to) in pairs) CopyFields(from, to, map, copies);
            if (root.activeInHierarchy) EngineLoop.ActivateTree(root);
            return root;
        }

        // Builds the object, its components and children without running any message.
        private static GameObject CloneObject(GameObject original, Transform parent, Dictionary<Object, Object> map,
            List<(Component, Component)> pairs)
        {
            Transform from = original.m_transform;
            var go = new GameObject(original.m_name, from is RectTransform);
            go.tag = original.tag;
            go.layer = original.layer;
            go.m_activeSelf = original.m_activeSelf;
            Transform to = go.m_transform;
            to.m_localPosition = from.m_localPosition;
            to.m_localRotation = from.m_localRotation;
            to.m_localScale = from.m_localScale;
            if (from is RectTransform fromRect && to is RectTransform toRect)
            {
                toRect.m_sizeDelta = fromRect.m_sizeDelta;
                toRect.m_pivot = fromRect.m_pivot;
            }
            if (parent != null)
            {
                to.m_parent = parent;
                parent.m_children.Add(to);
            }
            map[original] = go;
            map[from] = to;
            foreach (Component c in original.m_components)
            {
                if (c is Transform) continue;
                Component copy = GameObject.CreateComponent(go, c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                go.m_components.Add(copy);
                if (copy is MonoBehaviour mb) EngineLoop.RegisterBehaviour(mb);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in from.m_children) CloneObject(child.m_gameObject, to, map, pairs);
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, Dictionary<object, object> copies)
        {
            foreach (FieldInfo field in Plan(from.GetType()))
            {
                object value = field.GetValue(from);
                field.SetValue(to, CopyValue(value, map, copies));
            }
        }

        // The fields the engine serializes: on the game's classes public or [SerializeField] ones, on the
        // stand-in's own classes all of them; never [NonSerialized], readonly or of a type it cannot store.
        private static FieldInfo[] Plan(Type type)
        {
            if (s_plans.TryGetValue(type, out FieldInfo[] plan)) return plan;
            var fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    fields.Add(f);
                }
            }
            plan = fields.ToArray();
            s_plans[type] = plan;
            return plan;
        }

        private static bool IsCoreBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(GameObject);

        private static bool IsSerializable(Type t)
        {
            if (s_serializable.TryGetValue(t, out bool ok)) return ok;
            s_serializable[t] = false;      // guards recursive types while deciding
            // Any struct passes here, but Unity serializes only built-in structs and custom ones
            // marked [Serializable]. A field of an unmarked struct is copied into a clone here,
            // while Unity leaves it at its default.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) ok = true;
            else if (typeof(Object).IsAssignableFrom(t)) ok = true;
            else if (t.IsArray) ok = t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ok = IsElement(t.GetGenericArguments()[0]);
            else if (t.IsValueType) ok = true;
            else ok = t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                      && !(t.Namespace ?? "").StartsWith("System");
            s_serializable[t] = ok;
            return ok;
        }

        private static bool IsElement(Type t) =>
            !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);

        private static object CopyValue(object value, Dictionary<Object, Object> map, Dictionary<object, object> copies)
        {
            switch (value)
            {
                // A null field of a [Serializable] class stays null in the clone here. Unity's
                // serializer has no null for such fields and gives the clone a new default
                // instance.
                case null:
                    return null;
                case string _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                {
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, copies), i);
                    return copy;
                }
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map, copies));
                    return copy;
                }
            }
            Type type = value.GetType();
            if (type.IsValueType) return value;
            // A [Serializable] class is stored by value: the clone gets its own copy (one per original object).
            if (copies.TryGetValue(value, out object done)) return done;
            // The new instance takes the value's runtime type, so a derived object in a base-typed
            // field stays derived. The copies map also gives fields that held one shared object
            // one shared copy. Unity's serializer goes by the declared field type and gives each
            // field its own copy.
            object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            copies[value] = instance;
            CopyFields(value, instance, map, copies);
            return instance;
        }
    }
}
