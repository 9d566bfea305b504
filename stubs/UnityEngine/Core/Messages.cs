// Engine stand-in internals: script messages found by name (any visibility, up the class chain), cached per type.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Messages
    {
        internal delegate object Invoker(MonoBehaviour target, object arg);

        internal Invoker Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy;

        private static readonly Dictionary<Type, Messages> s_byType = new Dictionary<Type, Messages>();
        private static readonly Dictionary<(Type, string), Invoker> s_byName = new Dictionary<(Type, string), Invoker>();

        internal static Messages For(Type type)
        {
            if (s_byType.TryGetValue(type, out Messages m)) return m;
            m = new Messages
            {
                Awake = Lifecycle(type, "Awake"),
                Start = Lifecycle(type, "Start"),
                Update = Lifecycle(type, "Update"),
                FixedUpdate = Lifecycle(type, "FixedUpdate"),
                LateUpdate = Lifecycle(type, "LateUpdate"),
                OnEnable = Lifecycle(type, "OnEnable"),
                OnDisable = Lifecycle(type, "OnDisable"),
                OnDestroy = Lifecycle(type, "OnDestroy"),
            };
            s_byType[type] = m;
            return m;
        }

        /// <summary>The message with 0 or 1 parameter of that name, or null.</summary>
        internal static Invoker Find(Type type, string name)
        {
            if (s_byName.TryGetValue((type, name), out Invoker invoker)) return invoker;
            MethodInfo method = Lookup(type, name, 1);
            invoker = method == null ? null : Compile(method);
            s_byName[(type, name)] = invoker;
            return invoker;
        }

        private static Invoker Lifecycle(Type type, string name)
        {
            MethodInfo method = Lookup(type, name, 0);
            return method == null ? null : Compile(method);
        }

        // The most derived declaration wins (a derived class hides its base's message).
        private static MethodInfo Lookup(Type type, string name, int maxParameters)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParameters) return m;
                }
            }
            return null;
        }

        private static Invoker Compile(MethodInfo method)
        {
            ParameterExpression target = Expression.Parameter(typeof(MonoBehaviour), "target");
            ParameterExpression arg = Expression.Parameter(typeof(object), "arg");
            ParameterInfo[] parameters = method.GetParameters();
            Expression instance = Expression.Convert(target, method.DeclaringType);
            Expression call = parameters.Length == 0
                ? Expression.Call(instance, method)
                : Expression.Call(instance, method, Expression.Convert(arg, parameters[0].ParameterType));
            Expression body = method.ReturnType == typeof(void)
                ? Expression.Block(call, Expression.Constant(null, typeof(object)))
                : (Expression)Expression.Convert(call, typeof(object));
            return Expression.Lambda<Invoker>(body, target, arg).Compile();
        }
    }
}
