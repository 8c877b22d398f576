/*
 * Resolves a public instance method by name and by the parameter count a subclass reports, then
 * wraps it in a delegate that takes and returns plain objects, so it can be called without knowing
 * its signature. Initialize clears earlier state and gets the method and target through
 * TryGetMemberInfo. It hands them to TryCreateMessage, which picks a DelegateConverter closed over
 * the method's parameter and return types. That converter binds a strongly typed Action or Func
 * and wraps it in an object-based one that converts each argument with ValueConverter. The Invoke
 * overloads cast the stored delegate back to the object-based shape for their argument count, and
 * InvokeArgs uses reflection above four arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Vellatix {

    public abstract class MessageDelegateBase : MemberDelegateBase {
        /// <summary>
        /// Lets TryCreateMessage use a converter created through reflection without knowing its
        /// type arguments; the Create methods bind the typed delegate and the Convert methods wrap
        /// it in the object-based form.
        /// </summary>
        private interface IDelegateConverter {
            Delegate CreateAction(MethodInfo methodInfo, object target);

            Delegate CreateFunc(MethodInfo methodInfo, object target);

            Delegate ConvertAction(Delegate del);

            Delegate ConvertFunc(Delegate del);
        }

        /// <summary>
        /// Zero-parameter case, reached only for methods with a value-type return, because
        /// parameterless void and reference-returning methods are bound directly in
        /// TryCreateMessage.
        /// </summary>
        private class DelegateConverter<TResult> : IDelegateConverter {

            public Delegate CreateAction(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Action>(methodInfo, target, false);
            }

            public Delegate CreateFunc(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Func<TResult>>(methodInfo, target, false);
            }

            public Delegate ConvertFunc(Delegate del) {
                // Calling the typed Func and casting boxes a value-type result, so for an
                // int-returning method this yields a Func<object> that returns a boxed int.
                Func<object> convertedDel = () => (object)((Func<TResult>)del)();
                return convertedDel;
            }

            public Delegate ConvertAction(Delegate del) {
                // An Action takes no arguments, so there is nothing to convert and the delegate is
                // returned as is.
                return (Action)del;
            }
        }

        /// <summary>
        /// One-parameter case; TResult is object whenever the method returns void or a reference
        /// type, as GetConverterType decides.
        /// </summary>
        private class DelegateConverter<T1, TResult> : IDelegateConverter {

            public Delegate CreateAction(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Action<T1>>(methodInfo, target, false);
            }

            public Delegate CreateFunc(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Func<T1, TResult>>(methodInfo, target, false);
            }

            public Delegate ConvertFunc(Delegate del) {
                // Example: for float Scale(int n) this is DelegateConverter<int, float>; the
                // wrapper converts the object argument with ValueConverter<int>.Convert, calls the
                // typed Func and boxes the float result.
                Func<object, object> convertedDel = (arg1) => (object)((Func<T1, TResult>)del)(ValueConverter<T1>.Convert(arg1));
                return convertedDel;
            }

            public Delegate ConvertAction(Delegate del) {
                Action<object> convertedDel = (arg1) => ((Action<T1>)del)(ValueConverter<T1>.Convert(arg1));
                return convertedDel;
            }
        }

        private class DelegateConverter<T1, T2, TResult> : IDelegateConverter {

            public Delegate CreateAction(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Action<T1, T2>>(methodInfo, target, false);
            }

            public Delegate CreateFunc(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Func<T1, T2, TResult>>(methodInfo, target, false);
            }

            public Delegate ConvertFunc(Delegate del) {
                Func<object, object, object> convertedDel = (arg1, arg2) => (object)((Func<T1, T2, TResult>)del)(ValueConverter<T1>.Convert(arg1), ValueConverter<T2>.Convert(arg2));
                return convertedDel;
            }

            public Delegate ConvertAction(Delegate del) {
                Action<object, object> convertedDel = (arg1, arg2) => ((Action<T1, T2>)del)(
                    ValueConverter<T1>.Convert(arg1),
                    ValueConverter<T2>.Convert(arg2)
                );
                return convertedDel;
            }
        }


        private class DelegateConverter<T1, T2, T3, TResult> : IDelegateConverter {

            public Delegate CreateAction(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Action<T1, T2, T3>>(methodInfo, target, false);
            }

            public Delegate CreateFunc(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Func<T1, T2, T3, TResult>>(methodInfo, target, false);
            }

            public Delegate ConvertFunc(Delegate del) {
                Func<object, object, object, object> convertedDel = (arg1, arg2, arg3) => (object)((Func<T1, T2, T3, TResult>)del)(
                    ValueConverter<T1>.Convert(arg1),
                    ValueConverter<T2>.Convert(arg2),
                    ValueConverter<T3>.Convert(arg3)
                );
                return convertedDel;
            }

            public Delegate ConvertAction(Delegate del) {
                Action<object, object, object> convertedDel = (arg1, arg2, arg3) => ((Action<T1, T2, T3>)del)(
                    ValueConverter<T1>.Convert(arg1),
                    ValueConverter<T2>.Convert(arg2),
                    ValueConverter<T3>.Convert(arg3)
                );
                return convertedDel;
            }
        }

        /// <summary>
        /// Four parameters is the widest shape; _converterTypes has no entry beyond this one.
        /// </summary>
        private class DelegateConverter<T1, T2, T3, T4, TResult> : IDelegateConverter {

            public Delegate CreateAction(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Action<T1, T2, T3, T4>>(methodInfo, target, false);
            }

            public Delegate CreateFunc(MethodInfo methodInfo, object target) {
                return ReflectionUtils.CreateDelegate<Func<T1, T2, T3, T4, TResult>>(methodInfo, target, false);
            }

            public Delegate ConvertFunc(Delegate del) {
                Func<object, object, object, object, object> convertedDel = (arg1, arg2, arg3, arg4) => (object)((Func<T1, T2, T3, T4, TResult>)del)(
                    ValueConverter<T1>.Convert(arg1),
                    ValueConverter<T2>.Convert(arg2),
                    ValueConverter<T3>.Convert(arg3),
                    ValueConverter<T4>.Convert(arg4)
                );
                return convertedDel;
            }

            public Delegate ConvertAction(Delegate del) {
                Action<object, object, object, object> convertedDel = (arg1, arg2, arg3, arg4) => ((Action<T1, T2, T3, T4>)del)(
                    ValueConverter<T1>.Convert(arg1),
                    ValueConverter<T2>.Convert(arg2),
                    ValueConverter<T3>.Convert(arg3),
                    ValueConverter<T4>.Convert(arg4)
                );
                return convertedDel;
            }
        }



        /// <summary>
        /// Open converter definitions indexed by parameter count, so entry 0 takes only TResult and
        /// entry 4 takes four parameters plus TResult; a method with five or more parameters has no
        /// entry and gets no delegate.
        /// </summary>
        private static Type[] _converterTypes = new Type[] {
            typeof(DelegateConverter<>),
            typeof(DelegateConverter<,>),
            typeof(DelegateConverter<,,>),
            typeof(DelegateConverter<,,,>),
            typeof(DelegateConverter<,,,,>),
        };




        /// <summary>
        /// The resolved method, also called through reflection by InvokeArgs when more than four
        /// arguments are passed.
        /// </summary>
        [NonSerialized] private MethodInfo _methodInfo;
        /// <summary>
        /// The object-based Action or Func built by TryCreateMessage; its shape depends on the
        /// parameter count and on whether the method returns a value.
        /// </summary>
        [NonSerialized] private Delegate _messageDelegate;
        [NonSerialized] private bool _initialized;
        /// <summary>
        /// Chooses between the Func cast and the Action cast in every Invoke overload.
        /// </summary>
        [NonSerialized] private bool _hasReturnValue;

        /// <summary>
        /// Per-instance lookup cache keyed by type, name and parameter count; a failed lookup is
        /// stored as null too, so the method list is not scanned again for the same key.
        /// </summary>
        private Dictionary<(Type, string, int), MethodInfo> _methodsCache = new Dictionary<(Type, string, int), MethodInfo>();

        protected MessageDelegateBase() {
        }

        public bool isInitialized {
            get { return _initialized; }
        }

        /// <summary>
        /// True once a method was found, even if no delegate could be built for it; the reflection
        /// path of InvokeArgs needs only this.
        /// </summary>
        public bool canInvoke {
            get { return _methodInfo != null; }
        }

        public bool hasDelegate {
            get { return _messageDelegate != null; }
        }

        public bool hasReturnValue {
            get { return _hasReturnValue; }
        }

        /// <summary>
        /// The parameter count comes from the subclass, so overloads sharing a name are told apart
        /// only by how many parameters they take.
        /// </summary>
        public override MemberInfo GetMemberInfo(Type type, string memberName) {
            return GetMethodInfo(type, memberName, GetArgsCount());
        }

        public abstract int GetArgsCount();

        /// <summary>
        /// Yields the closed generic types the delegate for this method is built from. A
        /// parameterless method with a return value gives Func&lt;object&gt; or Func&lt;T&gt;, and
        /// a parameterless void method gives nothing. Any other method gives the converter type
        /// followed by ValueConverter&lt;T&gt; for each parameter.
        /// </summary>
        public override IEnumerable<Type> GetGenericRuntimeTypes() {
            MethodInfo methodInfo = (MethodInfo)GetMemberInfo();
            ParameterInfo[] parameters = methodInfo.GetParameters();
            Type returnType = methodInfo.ReturnType;
            if (parameters.Length == 0) {
                if (returnType != typeof(void)) {
                    if (returnType.IsClass) {
                        yield return typeof(Func<object>);
                    }
                    else {
                        yield return typeof(Func<>).MakeGenericType(returnType);
                    }
                }
                yield break;
            }
            // Null for more than four parameters or for a by-ref parameter, in which case nothing
            // is yielded.
            Type converterType = GetConverterType(parameters, returnType);
            if (converterType == null) {
                yield break;
            }
            yield return converterType;
            foreach (ParameterInfo parameter in parameters) {
                yield return typeof(ValueConverter<>).MakeGenericType(parameter.ParameterType);
            }
        }

        public void Clear() {
            _methodInfo = null;
            _messageDelegate = null;
            _initialized = false;
        }

        private MethodInfo FindMethodInfo(Type type, string methodName, int argsCount) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            MethodInfo[] methods = type.GetMethods(flags);
            // Only public instance methods are searched; among overloads with the same parameter
            // count, the first one GetMethods returns wins.
            return LinqReplacement.FirstOrDefault(methods, m => m.Name == methodName && m.GetParameters().Length == argsCount);
        }

        private static Type GetConverterType(ParameterInfo[] parameters, Type returnType) {
            if (parameters.Length >= _converterTypes.Length) {
                return null;
            }
            Type type = _converterTypes[parameters.Length];
            Type[] signature = new Type[parameters.Length + 1];
            for (int i = 0; i < parameters.Length; i++) {
                // ref and out parameters cannot appear as Func or Action type arguments, so such
                // methods get no converter.
                if (parameters[i].ParameterType.IsByRef) {
                    return null;
                }
                signature[i] = parameters[i].ParameterType;
            }
            // Void and reference-type returns both map to object: a method returning string binds
            // to a Func ending in object through return-type covariance, and for void TResult is
            // unused. Example: void Move(float x, int y) gives DelegateConverter<float, int,
            // object>.
            if (returnType.IsClass || returnType == typeof(void)) {
                returnType = typeof(object);
            }
            signature[signature.Length - 1] = returnType;
            return type.MakeGenericType(signature);
        }

        private MethodInfo GetMethodInfo(Type type, string methodName, int argsCount) {
            var key = (type, methodName, argsCount);
            MethodInfo methodInfo;
            if (!_methodsCache.TryGetValue(key, out methodInfo)) {
                methodInfo = FindMethodInfo(type, methodName, argsCount);
                _methodsCache.Add(key, methodInfo);
            }
            return methodInfo;
        }

        public bool Initialize() {
            return Initialize(true);
        }

        public bool Initialize(bool log) {
            // Clearing first means a failed lookup leaves the instance uninitialized, with no
            // method or delegate.
            Clear();
            object target;
            if (!TryGetMemberInfo(out _methodInfo, out target, log)) {
                return false;
            }
            _hasReturnValue = _methodInfo.ReturnType != typeof(void);
            // The result is ignored: initialization counts as done even when no delegate could be
            // built, and hasDelegate tells the two cases apart.
            TryCreateMessage(_methodInfo, target, out _messageDelegate);
            _initialized = true;
            return true;
        }

        private static bool TryCreateMessage(MethodInfo methodInfo, object target, out Delegate messageDelegate) {
            messageDelegate = null;
            Type returnType = methodInfo.ReturnType;
            bool hasReturnValue = returnType != typeof(void);
            ParameterInfo[] parameters = methodInfo.GetParameters();
            // Parameterless void and reference-returning methods bind straight to Action or
            // Func<object>; a parameterless value-type return falls through to the converter path
            // so that the result gets boxed.
            if (parameters.Length == 0) {
                if (!hasReturnValue) {
                    messageDelegate = ReflectionUtils.CreateDelegate<Action>(methodInfo, target, false);
                    return messageDelegate != null;
                }
                if (returnType.IsClass) {
                    messageDelegate = ReflectionUtils.CreateDelegate<Func<object>>(methodInfo, target, false);
                    return messageDelegate != null;
                }
            }
            if (parameters.Length >= _converterTypes.Length) {
                return false;
            }
            Type converterType = GetConverterType(parameters, returnType);
            if (converterType == null) {
                return false;
            }
            // The converter is closed over the method's own types, so it can bind the typed
            // delegate before wrapping it.
            IDelegateConverter converter = (IDelegateConverter)Activator.CreateInstance(converterType);
            if (hasReturnValue) {
                messageDelegate = converter.CreateFunc(methodInfo, target);
                if (messageDelegate != null) {
                    messageDelegate = converter.ConvertFunc(messageDelegate);
                }
            }
            else {
                messageDelegate = converter.CreateAction(methodInfo, target);
                if (messageDelegate != null) {
                    messageDelegate = converter.ConvertAction(messageDelegate);
                }
            }
            return messageDelegate != null;
        }

        /// <summary>
        /// Each overload casts the stored delegate to the object-based shape for its argument
        /// count; the cast only matches when that count equals the method's parameter count,
        /// otherwise it throws InvalidCastException.
        /// </summary>
        public object Invoke() {
            if (_hasReturnValue) {
                return ((Func<object>)_messageDelegate)();
            }
            ((Action)_messageDelegate)();
            return null;
        }

        public object Invoke(object arg1) {
            if (_hasReturnValue) {
                return ((Func<object, object>)_messageDelegate)(arg1);
            }
            ((Action<object>)_messageDelegate)(arg1);
            return null;
        }

        public object Invoke(object arg1, object arg2) {
            if (_hasReturnValue) {
                return ((Func<object, object, object>)_messageDelegate)(arg1, arg2);
            }
            ((Action<object, object>)_messageDelegate)(arg1, arg2);
            return null;
        }

        public object Invoke(object arg1, object arg2, object arg3) {
            if (_hasReturnValue) {
                return ((Func<object, object, object, object>)_messageDelegate)(arg1, arg2, arg3);
            }
            ((Action<object, object, object>)_messageDelegate)(arg1, arg2, arg3);
            return null;
        }

        public object Invoke(object arg1, object arg2, object arg3, object arg4) {
            if (_hasReturnValue) {
                return ((Func<object, object, object, object, object>)_messageDelegate)(arg1, arg2, arg3, arg4);
            }
            ((Action<object, object, object, object>)_messageDelegate)(arg1, arg2, arg3, arg4);
            return null;
        }

        /// <summary>
        /// Dispatches on array length to the matching overload; with five or more arguments no
        /// delegate exists, so the method is called through reflection on GetTarget().
        /// </summary>
        public object InvokeArgs(params object[] args) {
            int length = args.Length;
            switch (length) {
                case 0:
                    return Invoke();
                case 1:
                    return Invoke(args[0]);
                case 2:
                    return Invoke(args[0], args[1]);
                case 3:
                    return Invoke(args[0], args[1], args[2]);
                case 4:
                    return Invoke(args[0], args[1], args[2], args[3]);
                default:
                    return _methodInfo.Invoke(GetTarget(), args);
            }
        }
    }

}
