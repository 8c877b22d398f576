/*
 * Adapts actions, coroutines, async operations and coroutine sequences into IEnumerator form for
 * use in coroutines, and converts between 2D and 3D vectors and between struct arrays and raw
 * bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
    public static class ConvertUtils {
        #region MonoBehaviour
        /// <summary>
        /// As an iterator this runs the action only when the enumerator is first advanced, not when
        /// the method is called.
        /// </summary>
        public static IEnumerator ToIEnumerator(this Action action) {
            if (action != null) {
                action();
            }
            yield break;
        }
        #endregion
        #region Coroutine
        public static IEnumerator ToIEnumerator(this Coroutine coroutine) {
            if (coroutine == null) {
                yield break;
            }
            yield return coroutine;
        }
        public static IEnumerator ToIEnumerator(this AsyncOperation operation) {
            if (operation == null) {
                yield break;
            }
            // Yielding 0 waits one frame, so completion is polled once per frame.
            while (!operation.isDone) {
                yield return 0;
            }
        }
        public static IEnumerator ToIEnumerator(this IEnumerable<Coroutine> coroutines) {
            foreach (Coroutine c in coroutines) {
                if (c != null) {
                    yield return c;
                }
            }
        }
        #endregion
        #region Vector
        public static Vector3 ToVector3(this Vector2 v) {
            return new Vector3(v.x, v.y);
        }

        public static Vector2 ToVector2(this Vector3 v) {
            return new Vector2(v.x, v.y);
        }
        #endregion
        #region List/Array
        /// <summary>
        /// Element count is bytes.Length / size, e.g. 8 bytes with size 4 give two ints;
        /// Buffer.BlockCopy then copies the raw bytes and accepts only arrays of primitive types.
        /// </summary>
        public static T[] ArrayFromBytes<T>(this byte[] bytes, byte size) where T : struct {
            var array = new T[bytes.Length / size];
            Buffer.BlockCopy(bytes, 0, array, 0, bytes.Length);
            return array;
        }

        public static byte[] ArrayToBytes<T>(this T[] array, byte size) where T : struct {
            var bytes = new byte[array.Length * size];
            Buffer.BlockCopy(array, 0, bytes, 0, bytes.Length);
            return bytes;
        }
        #endregion
    }
}
