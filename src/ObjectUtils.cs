using System;
using UnityEngine;

namespace Vellatix
{
    /// <summary>
    /// Упрощение создания клонов объектов, полная совместимость типов.
    /// </summary>
    public static class ObjectUtils
    {
        /// <summary>
        /// Создаёт клон объекта. Для удалённого объекта возвращает null.
        /// </summary>
        public static T Clone<T>(this T source) where T : UnityEngine.Object
        {
            if (source)
            {
                return UnityEngine.Object.Instantiate(source);
            }
            return null;
        }

        /// <summary>
        /// Создаёт клон объекта, задавая его позицию в мире и поворот.
        /// </summary>
        public static T Clone<T>(this T source, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
        {
            return UnityEngine.Object.Instantiate(source, position, rotation);
        }

        ///<summary>
        /// Определяет, существует ли UnityEngine.Objects (не null).
        ///</summary>
        public static bool IsAssigned(this UnityEngine.Object obj)
        {
            return !ReferenceEquals(obj, null);
        }

        /// <summary>
        /// Определяет, был ли UnityEngine.Object удалён (вызван explicit оператор сравнения с null).
        /// </summary>
        public static bool IsDestroyed(this UnityEngine.Object obj)
        {
            return IsAssigned(obj) && obj == null;
        }

        /// <summary>
        /// Определяет, существует ли UnityEngine.Object и не был ли он явно удалён.
        /// </summary>
        public static bool IsAlive(this UnityEngine.Object obj)
        {
            return !ReferenceEquals(obj, null) && obj != null;
        }

        /// <summary>
        /// Небольшое расширение для удаления объекта.
        /// </summary>
        public static void DestroySelf(this UnityEngine.Object obj)
        {
            UnityEngine.Object.Destroy(obj);
        }

        /// <summary>
        /// Определяет, является ли объект null.
        /// Проверка учитывает случай явного null установленного в UnityEngine.Object
        /// </summary>
        public static bool IsNull(this object obj)
        {
            return ReferenceEquals(obj, null) || IsDestroyed(obj as UnityEngine.Object);
        }
    }
}
