/*
 * Keeps the list of IOpcMethodReturnValue types and adds new ones at runtime for return types that
 * have no container yet. Each emitted type is a subclass of OpcMethodReturnValueBase in its own
 * collectible dynamic assembly. Its name is OpcMethodReturnValue plus the type name, with "[]"
 * written as "Array". It holds a single Result property backed by a private field.
 * CreateNewOpcReturnValueType must run for a return type before OpcMethodReturnValueDetection can
 * find a container whose Result matches it.
 */
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading.Tasks;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue
{
    public class OpcMethodReturnValueTypeBuilder : IOpcMethodReturnValueTypeBuilder
    {
        public OpcMethodReturnValueTypeBuilder(ITypeLoader typeLoader)
        {
            // Stores the runtime types of the resolved instances, and the list grows as types are
            // emitted.
            TypeList = typeLoader.LoadAndResolve<IOpcMethodReturnValue>().Select(x => x.GetType()).ToList();
        }

        public List<Type> TypeList { get; }
        private const MethodAttributes GetSetAttributes = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig;

        public void CreateNewOpcReturnValueType(ParameterInfo parameterInfo)
        {
            // Types are deduplicated by generated name. Task<int> and int both give
            // "OpcMethodReturnValueInt32", and string[] gives "OpcMethodReturnValueStringArray",
            // which matches an existing class, so nothing is emitted for it.
            if (!TypeList.Any(x => x.Name.Equals(GenerateTypeSignature(parameterInfo.ParameterType), StringComparison.InvariantCulture)))
            {
                Type opcMethodReturnValueType;
                // Array types are never emitted, so they depend on existing classes. Non-generic
                // Task is also excluded. typeof(void) passes and yields a type named
                // "OpcMethodReturnValueVoid" with no Result, which is the fallback that detection
                // searches for.
                if (!parameterInfo.ParameterType.IsArray && (parameterInfo.ParameterType.IsGenericType || parameterInfo.ParameterType != typeof(Task)))
                {
                    opcMethodReturnValueType = CompileResultType(parameterInfo);
                    TypeList.Add(opcMethodReturnValueType);
                }
            }
        }

        private static Type CompileResultType(ParameterInfo parameterInfo)
        {
            TypeBuilder typeBuilder = GetTypeBuilder(parameterInfo.ParameterType);
            GenerateResultPropertyForMethodReturnValue(typeBuilder, parameterInfo.ParameterType);
            return typeBuilder.CreateType();
        }

        private static void GenerateResultPropertyForMethodReturnValue(TypeBuilder typeBuilder, Type parameterType)
        {
            // Task<T> gets a Result of type T, so awaiting callers and synchronous ones share the
            // same shape.
            if (parameterType.IsGenericType && parameterType.GetGenericTypeDefinition() == typeof(Task<>))
                CreateProperty(typeBuilder, "Result", parameterType.GenericTypeArguments.First());
            else
                CreateProperty(typeBuilder, "Result", parameterType);
        }

        private static TypeBuilder GetTypeBuilder(Type parameterType)
        {
            string className = GenerateTypeSignature(parameterType);
            var assemblyName = new AssemblyName(className);
            // RunAndCollect lets each one-type assembly be unloaded once nothing references it.
            var dynamicAssembly = AssemblyBuilder.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.RunAndCollect);
            var moduleBuilder = dynamicAssembly.DefineDynamicModule(className);
            // Deriving from OpcMethodReturnValueBase supplies IsOk and ResultDetails and the
            // interface that detection casts to.
            return moduleBuilder.DefineType(className, TypeAttributes.Public | TypeAttributes.BeforeFieldInit | TypeAttributes.AutoClass, typeof(OpcMethodReturnValueBase));
        }

        private static string GenerateTypeSignature(Type parameterType)
        {
            string returnValueTypeName;
            if (parameterType.IsGenericType && parameterType.GetGenericTypeDefinition() == typeof(Task<>))
                returnValueTypeName = $"OpcMethodReturnValue{parameterType.GenericTypeArguments.First().Name}";
            else
                returnValueTypeName = $"OpcMethodReturnValue{parameterType.Name}";

            returnValueTypeName = returnValueTypeName.Replace("[]", "Array", StringComparison.InvariantCultureIgnoreCase);
            return returnValueTypeName;
        }

        private static void CreateProperty(TypeBuilder typeBuilder, string propertyName, Type propertyType)
        {
            // A void return emits a type with no Result property.
            if (propertyType.Name == "Void") return;
            FieldBuilder fieldBuilder = typeBuilder.DefineField("_" + propertyName, propertyType, FieldAttributes.Private);
            PropertyBuilder propertyBuilder = typeBuilder.DefineProperty(propertyName, PropertyAttributes.HasDefault, propertyType, null);
            MethodBuilder getPropertyMethodBuilder = GetPropertyMethodBuilder(typeBuilder, propertyName, propertyType, fieldBuilder);
            MethodBuilder setPropertyMethodBuilder = SetPropertyMethodBuilder(typeBuilder, propertyName, propertyType, fieldBuilder);
            propertyBuilder.SetGetMethod(getPropertyMethodBuilder);
            propertyBuilder.SetSetMethod(setPropertyMethodBuilder);
        }

        private static MethodBuilder SetPropertyMethodBuilder(TypeBuilder typeBuilder, string propertyName, Type propertyType, FieldBuilder fieldBuilder)
        {
            MethodBuilder methodBuilder = typeBuilder.DefineMethod($"set_{propertyName}", GetSetAttributes, null, new[] { propertyType });
            ILGenerator ilGenerator = methodBuilder.GetILGenerator();
            // Setter body: load this, load the value argument, store it into the backing field,
            // return.
            ilGenerator.Emit(OpCodes.Ldarg_0);
            ilGenerator.Emit(OpCodes.Ldarg_1);
            ilGenerator.Emit(OpCodes.Stfld, fieldBuilder);
            ilGenerator.Emit(OpCodes.Ret);
            return methodBuilder;
        }

        private static MethodBuilder GetPropertyMethodBuilder(TypeBuilder typeBuilder, string propertyName, Type propertyType, FieldBuilder fieldBuilder)
        {
            MethodBuilder methodBuilder = typeBuilder.DefineMethod($"get_{propertyName}", GetSetAttributes, propertyType, Type.EmptyTypes);
            ILGenerator ilGenerator = methodBuilder.GetILGenerator();
            // Getter body: load this, read the backing field, return it.
            ilGenerator.Emit(OpCodes.Ldarg_0);
            ilGenerator.Emit(OpCodes.Ldfld, fieldBuilder);
            ilGenerator.Emit(OpCodes.Ret);
            return methodBuilder;
        }
    }
}
