/*
 * Binds a property's getter and setter to delegates typed for a caller-chosen T, converting
 * between T and the property's own type when they differ. Initialize<T> gets the property and
 * target through TryGetMemberInfo, then fetches or builds a shared DelegateCache entry. The entry
 * records, per property and T, which accessor methods and delegate types to bind and whether a
 * converter is needed. TryCreateGetter and TryCreateSetter bind those methods to the target and
 * wrap them when a converter exists. GetValue and SetValue then cast to Func<T> and Action<T>, so
 * they need the T used to initialize.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vellatix {

    public abstract class PropertyDelegateBase : MemberDelegateBase {
        /// <summary>
        /// Non-generic base, so a converter closed over the property type can be stored in the
        /// cache and called with any T.
        /// </summary>
        public abstract class PropertyDelegateConverter {

            public abstract Func<T> CreateGetter<T>(Delegate del);

            public abstract Action<T> CreateSetter<T>(Delegate del);
        }

        /// <summary>
        /// TSource is the property's own type; T is the type the caller asked for.
        /// </summary>
        public class PropertyDelegateConverter<TSource> : PropertyDelegateConverter {

            public override Func<T> CreateGetter<T>(Delegate del) {
                Func<TSource> source = (Func<TSource>)del;
                // Example: an int property read as float binds a Func<int>, and this returns a
                // Func<float> that passes each result through ValueConverter<float>.Convert.
                Func<T> result = () => ValueConverter<T>.Convert(source());
                return result;
            }

            public override Action<T> CreateSetter<T>(Delegate del) {
                Action<TSource> source = (Action<TSource>)del;
                Action<T> result = (v) => source(ValueConverter<TSource>.Convert(v));
                return result;
            }
        }

        /// <summary>
        /// One entry per property and requested type; a null method or delegate type in it means
        /// that accessor is unavailable.
        /// </summary>
        private class DelegateCache {
            public PropertyInfo propertyInfo;

            public Type convertType;

            public Type getterType;
            public MethodInfo getterMethod;
            public PropertyDelegateConverter getterConverter;

            public Type setterType;
            public MethodInfo setterMethod;
            public PropertyDelegateConverter setterConverter;
        }

        /// <summary>
        /// Static, so one entry is shared by every instance that binds the same property with the
        /// same T.
        /// </summary>
        private static Dictionary<(PropertyInfo, Type), DelegateCache> _delegatesCache = new Dictionary<(PropertyInfo, Type), DelegateCache>(500);

        [NonSerialized] private Delegate _getter;
        [NonSerialized] private Delegate _setter;
        [NonSerialized] private bool _initialized;
        [NonSerialized] private bool _error;

        protected PropertyDelegateBase() {
        }

        public bool isInitialized {
            get { return _initialized; }
        }

        public bool error {
            get { return _error; }
        }

        public bool canRead {
            get { return _getter != null; }
        }

        public bool canWrite {
            get { return _setter != null; }
        }

        public virtual bool canCheckTargetInEditor {
            get { return true; }
        }

        public override MemberInfo GetMemberInfo(Type type, string memberName) {
            return ReflectionUtils.FindPropertyInfo(type, memberName);
        }

        /// <summary>
        /// Yields the closed generic types the accessors are built from, including the converter
        /// and ValueConverter for the property type even when no conversion is needed.
        /// </summary>
        public override IEnumerable<Type> GetGenericRuntimeTypes() {
            PropertyInfo propertyInfo = (PropertyInfo)GetMemberInfo();
            Type propertyType = propertyInfo.PropertyType;
            if (propertyInfo.CanRead) {
                yield return typeof(Func<>).MakeGenericType(propertyType);
            }
            if (propertyInfo.CanWrite) {
                yield return typeof(Action<>).MakeGenericType(propertyType);
            }
            yield return typeof(PropertyDelegateConverter<>).MakeGenericType(propertyType);
            yield return typeof(ValueConverter<>).MakeGenericType(propertyType);
        }

        public void Clear() {
            _getter = null;
            _setter = null;
            _initialized = false;
            _error = false;
        }

        public bool Initialize<T>() {
            return Initialize<T>(true);
        }

        public bool Initialize<T>(bool log) {
            // Clearing first means a failed lookup leaves no delegates and the instance
            // uninitialized.
            Clear();
            object target;
            PropertyInfo propertyInfo;
            if (!TryGetMemberInfo(out propertyInfo, out target, log)) {
                return false;
            }
            DelegateCache cache = GetOrCreateDelegaetCache<T>(propertyInfo);
            // Both results are ignored: the instance is marked initialized even when neither
            // accessor could be bound, and canRead and canWrite report what was built.
            TryCreateGetter<T>(cache, target, out _getter);
            TryCreateSetter<T>(cache, target, out _setter);
            _initialized = true;
            return true;
        }

        private static DelegateCache GetOrCreateDelegaetCache<T>(PropertyInfo propertyInfo) {
            Type type = typeof(T);
            var key = (propertyInfo, type);
            DelegateCache cache;
            if (!_delegatesCache.TryGetValue(key, out cache)) {
                cache = new DelegateCache {
                    propertyInfo = propertyInfo,
                    convertType = type,
                };
                // The entry is stored before its accessors are filled; with a null PropertyInfo it
                // stays empty, so both TryCreate methods return false for it.
                _delegatesCache.Add(key, cache);
                if (cache.propertyInfo != null) {
                    InitalizeGetter<T>(cache);
                    InitalizeSetter<T>(cache);
                }
            }
            return cache;
        }

        private static PropertyInfo GetPropertyInfo(Type type, string name) {
            while (type != null && type != typeof(object)) {
                PropertyInfo propertyInfo = type.GetProperty(name);
                if (propertyInfo != null) {
                    return propertyInfo;
                }
                type = type.BaseType;
            }
            return null;
        }

        private static bool InitalizeGetter<T>(DelegateCache cache) {
            PropertyInfo propertyInfo = cache.propertyInfo;
            if (!propertyInfo.CanRead) {
                return false;
            }
            cache.getterMethod = propertyInfo.GetGetMethod();
            if (cache.getterMethod == null) {
                return false;
            }
            Type propertyType = propertyInfo.PropertyType;
            Type type = typeof(T);
            // A reference-type property that ReflectionUtils.CanConvert accepts for T binds
            // directly as Func<T> through return-type covariance; a value-type property needs the
            // converter unless the types are equal, because delegate variance does not cover
            // boxing.
            if (propertyType == type || (!propertyType.IsValueType && ReflectionUtils.CanConvert(propertyType, type))) {
                cache.getterType = typeof(Func<T>);
            }
            else {
                cache.getterConverter = CreateConverter(cache);
                cache.getterType = typeof(Func<>).MakeGenericType(propertyType);
            }
            return true;
        }

        private static bool TryCreateGetter<T>(DelegateCache cache, object target, out Delegate getter) {
            getter = null;
            MethodInfo methodInfo = cache.getterMethod;
            Type getterType = cache.getterType;
            if (methodInfo == null || getterType == null) {
                return false;
            }
            // throwOnBindFailure is true, so a mismatch between the cached delegate type and the
            // method throws instead of returning null.
            getter = Delegate.CreateDelegate(getterType, target, methodInfo, true);
            if (cache.getterConverter != null) {
                getter = cache.getterConverter.CreateGetter<T>(getter);
            }
            return getter != null;
        }

        private static bool InitalizeSetter<T>(DelegateCache cache) {
            PropertyInfo propertyInfo = cache.propertyInfo;
            if (!propertyInfo.CanWrite) {
                return false;
            }
            cache.setterMethod = propertyInfo.GetSetMethod();
            if (cache.setterMethod == null) {
                return false;
            }
            Type propertyType = propertyInfo.PropertyType;
            Type type = typeof(T);
            // Only an exact type match binds directly; any other T goes through the converter,
            // which turns the written value into the property type.
            if (propertyType == type) {
                cache.setterType = typeof(Action<T>);
            }
            else {
                cache.setterConverter = CreateConverter(cache);
                cache.setterType = typeof(Action<>).MakeGenericType(propertyType);
            }
            return true;
        }

        private static bool TryCreateSetter<T>(DelegateCache cache, object target, out Delegate setter) {
            setter = null;
            MethodInfo methodInfo = cache.setterMethod;
            Type delegateType = cache.setterType;
            if (methodInfo == null || delegateType == null) {
                return false;
            }
            setter = Delegate.CreateDelegate(delegateType, target, methodInfo, true);
            if (cache.setterConverter != null) {
                setter = cache.setterConverter.CreateSetter<T>(setter);
            }
            return setter != null;
        }

        private static PropertyDelegateConverter CreateConverter(DelegateCache cache) {
            Type sourceType = cache.propertyInfo.PropertyType;
            Type converterType = typeof(PropertyDelegateConverter<>).MakeGenericType(sourceType);
            PropertyDelegateConverter converter = (PropertyDelegateConverter)Activator.CreateInstance(converterType);
            return converter;
        }

        /// <summary>
        /// The cast requires T to match the T passed to Initialize; a different T throws
        /// InvalidCastException.
        /// </summary>
        public T GetValue<T>() {
            return ((Func<T>)_getter)();
        }

        public void SetValue<T>(T value) {
            ((Action<T>)_setter)(value);
        }

        /// <summary>
        /// Does not initialize; on an uninitialized instance canRead is false, so it returns false
        /// with defaultValue.
        /// </summary>
        public bool TryGetValue<T>(out T value, T defaultValue = default(T)) {
            value = defaultValue;
            if (!canRead) {
                return false;
            }
            value = GetValue<T>();
            return true;
        }

        public bool TrySetValue<T>(T value) {
            if (!canWrite) {
                return false;
            }
            SetValue(value);
            return true;
        }
    }

}
