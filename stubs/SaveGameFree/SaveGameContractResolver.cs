// Part of the SaveGameFree replacement: JSON contracts of public instance fields, engine objects left out, types without a parameterless constructor created uninitialized.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Serialization;

namespace BayatGames.SaveGameFree
{
    internal class SaveGameContractResolver : DefaultContractResolver
    {
        /// <summary>
        /// Unlike Newtonsoft's DefaultContractResolver, which also serializes public properties,
        /// this resolver uses only public instance fields and leaves out fields typed as engine
        /// objects.
        /// </summary>
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(field => !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                .Cast<MemberInfo>()
                .ToList();
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract contract = base.CreateObjectContract(objectType);
            bool hasParameterlessConstructor = objectType.GetConstructor(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null;
            if (!objectType.IsValueType && !objectType.IsAbstract && !hasParameterlessConstructor)
            {
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
            }
            return contract;
        }
    }
}
