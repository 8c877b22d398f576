/*
 * Reflection helpers that find types, fields, methods, events, properties and attributes, and that
 * clone or compare serializable data field by field. Type lookup uses two lazily filled static
 * lists: GetAssemblies seeds the assembly list with the executing assembly, and GetAppTypes
 * flattens its types once for LoadType and GetChildrenTypes to search. Member lookups walk
 * GetTypesHierarchy from the type up to, but not including, object. CloneField and FieldEquals
 * recurse over GetSerializableFields and throw past a depth of 1000.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Vellatix
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// Filled once by GetAppTypes and shared by every later caller.
        /// </summary>
        private static List<Type> _types = new List<Type>(65536);
        private static List<Assembly> _assemblies = new List<Assembly>();
        private static Dictionary<Assembly, string[]> _namespaces = new Dictionary<Assembly, string[]>();

        public static IList<Assembly> GetAssemblies()
        {
            // The shared static list is returned, so assemblies added through it are searched by
            // LoadType, and GetAppTypes includes them if they are added before its first fill.
            if (_assemblies.Count == 0)
            {
                _assemblies.Add(Assembly.GetExecutingAssembly());
            }
            return _assemblies;
        }

        public static IList<string> GetNamespaces(this Assembly assembly)
        {
            string[] result;
            if (!_namespaces.TryGetValue(assembly, out result))
            {
                // Types in the global namespace contribute a null entry; the set keeps one copy of
                // each namespace, in no set order.
                var types = assembly.GetTypes();
                var namespaces = new HashSet<string>(types.Select(t => t.Namespace));
                result = namespaces.ToArray();
            }

            return result;
        }

        public static IList<Type> GetAppTypes()
        {
            // Filled only while empty, so the first call fixes the set of types and assemblies
            // added later are not included.
            if (_types.Count == 0)
            {
                _types.AddRange(GetAssemblies().SelectMany(a => a.GetTypes()));
            }
            return _types;
        }


        public static IEnumerable<Type> GetChildrenTypes(this Type type)
        {
            var types = GetAppTypes();
            // IsSubclassOf excludes the type itself and classes that only implement it as an
            // interface; the filter runs lazily over the cached list.
            return types.Where(t => t.IsSubclassOf(type));
        }

        public static Type LoadTypeOrDefault(string name)
        {
            // Null, empty or unresolved names give typeof(object) rather than null.
            return LoadType(name, false) ?? typeof(object);
        }

        public static Type LoadType(string name, bool throwException)
        {
            var type = LoadType(name);
            if (type == null)
            {
                if (throwException)
                {
                    throw new ArgumentException("Can't load type for " + name);
                }
                return null;
            }

            return type;
       }


        /// <summary>
        /// Tries three lookups in order and returns the first hit: Type.GetType for
        /// assembly-qualified or core names, then each listed assembly by full name, then a scan of
        /// app types by short Name. A bare "Bar" is found only by the last step, which returns the
        /// first type named Bar in list order, whatever its namespace.
        /// </summary>
        public static Type LoadType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            
            // Может быть встроенный тип typeof(XXX)
            var type = Type.GetType(name);
            if (type != null)
            {
                return type;
            }

            // Сначала в сборке
            foreach (var a in GetAssemblies())
            {
                type = a.GetType(name);
                if (type != null)
                {
                    return type;
                }
            }
             
            // Затем общий поиск типа по имени
            IList<Type> types = GetAppTypes();
            foreach (var t in types)
            {
                if (t.Name == name)
                {
                    return t;
                }
            }

            // Нет такого типа ни в сборках, ни в приложении
            return null;
        }

        public static string SerializeTypeName(this Type type)
        {
            // Produces "FullName,AssemblyName" with no version, an assembly-qualified form that
            // the Type.GetType step in LoadType can resolve when that assembly is loadable, so
            // DeserializeType reverses it.
            return string.Format("{0},{1}", type.FullName, type.Assembly.GetName().Name);
        }

        public static Type DeserializeType(this string typeName)
        {
            return LoadType(typeName);
        }

        public static IEnumerable<Type> GetTypesHierarchy(this Type type)
        {
            return GetTypesHierarchy(type, null);
        }

        /// <summary>
        /// Yields the type itself first, even when it equals root, then each base type, stopping
        /// before root or after the last base; with root typeof(object), object is left out.
        /// </summary>
        public static IEnumerable<Type> GetTypesHierarchy(this Type type, Type root)
        {
            yield return type;
            type = type.BaseType;
            while(type!=null && type != root)
            {
                yield return type;
                type = type.BaseType;
            }
        }

        public static IEnumerable<Type> GetAllInterfaces(this Type type)
        {
            // GetInterfaces already includes inherited interfaces, so the set makes sure each
            // interface is yielded only once.
            var list = new HashSet<Type>();
            foreach (var subType in type.GetTypesHierarchy())
            {
                foreach (var i in subType.GetInterfaces())
                {
                    if (list.Add(i))
                    {
                        yield return i;
                    }
                }
            }
        }

        public static bool IsStatic(this Type type)
        {
            // Static classes are emitted as both abstract and sealed.
            return type.IsAbstract && type.IsSealed;
        }

        public static object GetDefaultValue(this Type type)
        {
            // For value types Activator returns the zeroed value, for example 0 for int; classes
            // give null.
            return type.IsClass ? null : Activator.CreateInstance(type);
        }

        public static IEnumerable<FieldInfo> GetInstanceFields(this Type type)
        {
            // Public fields, inherited public ones included, come first; then non-public fields
            // are read level by level up the hierarchy, excluding object.
            var publicFields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var field in publicFields)
            {
                yield return field;
            }

            foreach (var currentType in type.GetTypesHierarchy(typeof(object)))
            {
                var privateFields = currentType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (var field in privateFields)
                {
                    yield return field;
                }
            }
        }

        public static FieldInfo GetInstanceField(this Type type, string fieldName)
        {
            // The most derived level that declares the name wins, so a base field hidden by a
            // derived field of the same name is not returned.
            foreach (var currentType in type.GetTypesHierarchy(typeof(object)))
            {
                var info = currentType.GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                {
                    return info;
                }
            }

            return null;
        }

        public static FieldInfo FindFieldInfo(this Type type, string fieldName)
        {
            foreach (var currentType in type.GetTypesHierarchy(typeof(object)))
            {
                // GetField with its default flags finds public fields only, static ones included.
                var info = currentType.GetField(fieldName);
                if (info != null)
                {
                    return info;
                }
            }

            return null;
        }

        public static FieldInfo GetFieldInfo(this object obj, string fieldName)
        {
            return obj.GetType().GetInstanceField(fieldName);
        }

        public static object GetFieldValue(this object obj, string name)
        {
            var info = obj.GetFieldInfo(name);
            // A missing field and a field that holds null both give null.
            return info == null ? null : info.GetValue(obj);
        }


        public static bool SetFieldValue(this object obj, string name, object value)
        {
            var info = obj.GetFieldInfo(name);
            if (info != null)
            {
                info.SetValue(obj, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Создаёт клон элемента, не учитывая ссылки на объект (но рекурсивно клонируя все объекты с вложенностью + 1). 
        /// </summary>
        public static T CloneSerializable<T>(T source)
        {
            return (T) CloneField(source, 0);
        }

        private static object CloneField(object original, int deep)
        {
            // The depth limit turns a very deep or cyclic graph into a thrown exception.
            if (deep > 1000)
            {
                throw new StackOverflowException();
            }

            if (original == null)
            {
                return null;
            }
            Type type = original.GetType();

            // These values are shared with the clone, not copied.
            if (original is string || original is UnityEngine.Object || type.IsPrimitive || type.IsEnum)
            {
                return original;
            }

            if (type.IsArray)
            {
                var list = original as IList;
                // Arrays are rebuilt with the same element type and length, and each element is
                // cloned one level deeper.
                IList result = Array.CreateInstance(type.GetElementType(), list.Count);
                for (int i = 0; i < result.Count; i++)
                {
                    result[i] = CloneField(list[i], deep + 1);
                }
                return result;
            }


            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var sourceList = (IList)original;
                var resultList = (IList)Activator.CreateInstance(type);
                foreach (var item in sourceList)
                {
                    resultList.Add(CloneField(item, deep + 1));
                }
                return resultList;
            }

            // Reference types here need a public parameterless constructor; only serializable
            // fields are copied, so the others keep what the constructor set. References are not
            // tracked, so an object reached through two fields is cloned twice.
            object clone = Activator.CreateInstance(type);
            foreach (var field in type.GetSerializableFields())
            {
                field.SetValue(clone, CloneField(field.GetValue(original), deep + 1));
            }
            return clone;
        }

        public static IEnumerable<FieldInfo> GetSerializableFields(this Type type)
        {
            return type.GetInstanceFields().
                Where(f => f.IsPublic && !f.IsAttributeDefined<NonSerializedAttribute>() || f.IsAttributeDefined<SerializeField>());
        }


        /// <summary>
        /// Сравнивает два элемента полями (не обращая внимания на ссылки).
        /// </summary>
        public static bool IsSerializableEquals<T>(T first, T second)
        {
            return FieldEquals(first, second, 0);
        }

        private static bool FieldEquals(object first, object second, int deep)
        {
            if (deep > 1000)
            {
                throw new StackOverflowException();
            }

            // With object operands this is reference equality, so boxed values fall through to
            // Equals, where two boxed 5s compare equal.
            if (first == second)
            {
                return true;
            }
            if (first == null || second == null)
            {
                return false;
            }

            if (first.Equals(second))
            {
                return true;
            }

            Type type = first.GetType();

            // For these types a failed Equals is the final answer.
            if (type == typeof(string) || type.CanConvert(typeof(UnityEngine.Object)) || type.IsPrimitive || type.IsEnum)
            {
                return false;
            }

            // Past this point the runtime types must match; differing types throw instead of
            // returning false.
            if (type != second.GetType())
            {
                throw new ArgumentException(string.Format("Different types: {0}/{1}", type, second.GetType()));
            }

            // Lists must have the same count, and then their elements are compared pairwise by
            // index.
            if (type.CanConvert(typeof(IList)))
            {
                var state = (IList)first;
                var received = (IList)second;
                if (state.Count != received.Count)
                {
                    return false;
                }
                for (int i = 0; i < state.Count; i++)
                {
                    if (!FieldEquals(state[i], received[i], deep + 1))
                    {
                        return false;
                    }
                }
                return true;
            }


            foreach (var field in type.GetSerializableFields())
            {
                if (!FieldEquals(field.GetValue(first), field.GetValue(second), deep + 1))
                {
                    return false;
                }
            }
            return true;
        }

        public static MethodInfo GetEventMethodInfo(this EventInfo eventInfo)
        {
            // The Invoke method of a delegate type has the handler's signature.
            return eventInfo.EventHandlerType.GetMethod("Invoke");
        }

        public static EventInfo FindEventInfo(this Type type, string name)
        {
            foreach (var currentType in type.GetTypesHierarchy(typeof(object)))
            {
                var info = currentType.GetEvent(name);
                if (info != null)
                {
                    return info;
                }
            }

            return null;
        }
        public static PropertyInfo FindPropertyInfo(this Type type, string name)
        {
            foreach (var currentType in type.GetTypesHierarchy(typeof(object)))
            {
                var info = currentType.GetProperty(name);
                if (info != null)
                {
                    return info;
                }
            }

            return null;
        }

        public static bool IsAttributeDefined<T>(this MemberInfo memberInfo)
            where T : Attribute
        {
            return Attribute.IsDefined(memberInfo, typeof(T));
        }
        public static T GetAttribute<T>(this MemberInfo memberInfo)
            where T : Attribute
        {
            return (T) Attribute.GetCustomAttribute(memberInfo, typeof(T));
        }
        public static IEnumerable<T> GetAttributes<T>(this MemberInfo memberInfo, bool inherit = true)
            where T : Attribute
        {
            // inherit is true by default, so attributes declared on overridden base members are
            // included.
            return memberInfo.GetCustomAttributes(typeof(T), inherit).Cast<T>();
        }

        public static TValue GetAttributeValue<TAttribute, TValue>(this MemberInfo memberInfo, Func<TAttribute, TValue> getValue, TValue defaultValue = default(TValue))
            where TAttribute : Attribute
        {
            var attribute = (TAttribute)Attribute.GetCustomAttribute(memberInfo, typeof(TAttribute));
            if (attribute == null)
            {
                // getValue is not called when the attribute is absent.
                return defaultValue;
            }

            return getValue(attribute);
        }

        public static bool CanConvert(this Type type, Type to)
        {
            // Reads as "type can be assigned to to"; for example
            // typeof(List<int>).CanConvert(typeof(IList)) is true.
            return to.IsAssignableFrom(type);
        }

        public static MethodInfo FindMethodInfo(this Type type, string name)
        {
            foreach (var currentType in type.GetTypesHierarchy(typeof(object)))
            {
                var info = currentType.GetMethod(name);
                if (info != null)
                {
                    return info;
                }
            }

            return null;
        }

        public static IEnumerable<MethodInfo> FindMethods(this Type type, string name)
        {
            // Public static and instance methods come first, then non-public ones for each level
            // of the hierarchy, and every overload with the name is yielded.
            var publicMethods = type.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public);
            foreach (var method in publicMethods)
            {
                if (method.Name == name)
                {
                    yield return method;
                }
            }

            foreach (var currentType in type.GetTypesHierarchy(typeof(object)))
            {
                var privateMethods = currentType.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (var method in privateMethods)
                {
                    if (method.Name == name)
                    {
                        yield return method;
                    }
                }
            }
        }

        public static T CreateDelegate<T>(this MethodInfo method, object target,bool throwOnBindFailure)
        {
            // target is null for static methods; with throwOnBindFailure false a failed bind gives
            // null. The cast goes through object because T has no delegate constraint.
            return (T) (object) Delegate.CreateDelegate(typeof (T), target, method,throwOnBindFailure);
        }
    }
}
