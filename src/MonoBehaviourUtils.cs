using System;
using System.Collections;
using UnityEngine;

namespace Vellatix
{
    /// <summary>
    /// Методы-расширения для MonoBehaviour.
    /// </summary>
    public static class MonoBehaviourUtils
    {
        /// <summary>
        /// Добавлен и подключен instance-объект скрипта только 1.
        /// Для удобства передаётся функция init(), которая вызывается только если объект был подключен.
        /// </summary>
        public static bool CheckInstance(this MonoBehaviour script, MonoBehaviour instance, Action<MonoBehaviour> init)
        {
            return script.CheckInstance<MonoBehaviour>(instance, init);
        }

        /// <summary>
        /// Инициализирует instance, уничтожая лишний объект, если instance уже задан.
        /// Возвращает false, если это лишний объект известного singleton-компонента.
        /// </summary>
        public static bool CheckInstance<T>(this T script, ref T instance)
            where T : MonoBehaviour
        {
            if (instance == script)
            {
                return false;
            }

            GameObject self = script.gameObject;
            if (instance != null)
            {
                self.SetActive(false);
                UnityEngine.Object.Destroy(self);
                return false;
            }
            instance = script;
            return true;
        }

        /// <summary>
        /// Проверяет instance, функция init() вызывается только после успешной проверки.
        /// Возвращает false, если это лишний объект известного singleton-компонента.
        /// </summary>
        public static bool CheckInstance<T>(this T script, T instance, Action<T> init)
            where T : MonoBehaviour
        {
            if (script.CheckInstance(ref instance))
            {
                init(instance);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Проверяет instance, функция init() вызывается только после успешной проверки.
        /// Помечает GameObject как DontDestroyOnLoad(), если у него нет parent-а.
        /// </summary>
        public static bool CheckGlobalInstance<T>(this T script, T instance, Action<T> init)
            where T : MonoBehaviour
        {
            return script.CheckInstance(instance, i =>
                                                  {
                                                      if (script.transform.parent == null)
                                                      {
                                                          UnityEngine.Object.DontDestroyOnLoad(i.gameObject);
                                                      }
                                                      init(i);
                                                  });
        }

        /// <summary>
        /// Задаёт компонент в качестве instance.
        /// Если у объекта нет parent-а, помечает GameObject как DontDestroyOnLoad()
        /// </summary>
        public static bool CheckGlobalInstance<T>(this T script, ref T instance)
            where T : MonoBehaviour
        {
            if (script.CheckInstance(ref instance))
            {
                if (script.transform.parent == null)
                {
                    UnityEngine.Object.DontDestroyOnLoad(instance.gameObject);
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Расширение стандартного метода запуска Coroutine из MonoBehaviour.
        /// Coroutine запускается по имени переданного метода, чтобы избежать проблем с переименованием.
        /// </summary>
        public static Coroutine StartCoroutine(this MonoBehaviour script, Func<IEnumerator> routine)
        {
            return script.StartCoroutine(routine.Method.Name);
        }

        /// <summary>
        /// Расширение стандартного метода запуска Coroutine с одним аргументом из MonoBehaviour.
        /// Coroutine запускается по имени переданного метода.
        /// </summary>
        public static Coroutine StartCoroutine<T>(this MonoBehaviour script, Func<T, IEnumerator> routine, T arg)
        {
            return script.StartCoroutine(routine.Method.Name, arg);
        }

        /// <summary>
        /// Расширение стандартного метода запуска Coroutine с несколькими аргументами из MonoBehaviour.
        /// Аргументы передаются одним массивом.
        /// </summary>
        public static Coroutine StartCoroutine<T>(this MonoBehaviour script, Func<T[], IEnumerator> routine, params T[] arg)
        {
            return script.StartCoroutine(routine.Method.Name, arg);
        }


        /// <summary>
        /// Расширение стандартного метода остановки процедуры из MonoBehaviour.
        /// Процедура останавливается по имени переданного метода.
        /// </summary>
        public static void StopCoroutine(this MonoBehaviour script, Func<IEnumerator> routine)
        {
            script.StopCoroutine(routine.Method.Name);
        }

        /// <summary>
        /// Расширение стандартного метода остановки процедуры с аргументом из MonoBehaviour.
        /// </summary>
        public static void StopCoroutine<T>(this MonoBehaviour script, Func<T, IEnumerator> routine)
        {
            script.StopCoroutine(routine.Method.Name);
        }

        /// <summary>
        /// Расширение стандартного метода остановки процедуры с любым количеством параметров из MonoBehaviour.
        /// </summary>
        public static void StopCoroutine(this MonoBehaviour script, Delegate routine)
        {
            script.StopCoroutine(routine.Method.Name);
        }

        /// <summary>
        /// Перезапуск процедуры, автоматически заменяет уже запущенные процедуры.
        /// </summary>
        public static Coroutine RestartCoroutine(this MonoBehaviour script, Func<IEnumerator> routine)
        {
            script.StopCoroutine(routine);
            return script.StartCoroutine(routine);
        }

        /// <summary>
        /// Перезапуск процедуры с параметрами.
        /// </summary>
        public static Coroutine RestartCoroutine<T>(this MonoBehaviour script, Func<T, IEnumerator> routine, T arg)
        {
            script.StopCoroutine(routine);
            return script.StartCoroutine(routine, arg);
        }


        /// <summary>
        /// Ждёт указанное количество кадров. Количество кадров может быть нулевым!
        /// </summary>
        public static Coroutine WaitFrames(this MonoBehaviour script, int frames, Action onEnd)
        {
            return script.StartCoroutine(C_WaitFrames(frames, onEnd));
        }
        public static IEnumerator C_WaitFrames(int frames, Action onEnd)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return 0;
            }

            if (onEnd != null)
            {
                onEnd();
            }
        }


        /// <summary>
        /// Ждёт пока выполняется условие.
        /// </summary>
        public static Coroutine WaitWhile<T>(this T script, Func<T, bool> condition, Action onEnd = null)
            where T : MonoBehaviour
        {
            return script.StartCoroutine(C_WaitWhile(script, condition, onEnd));
        }
        private static IEnumerator C_WaitWhile<T>(this T script, Func<T, bool> condition, Action onEnd)
            where T : MonoBehaviour
        {
            while (condition(script))
            {
                yield return 0;
            }

            if (onEnd != null)
            {
                onEnd();
            }
        }

        /// <summary>
        /// Ждёт заданное время, если время не положительное - выполняется немедленно.
        /// </summary>
        public static Coroutine WaitTime(this MonoBehaviour script, float time, Action onEnd)
        {
            return script.StartCoroutine(C_WaitTime(time, onEnd));
        }

        private static IEnumerator C_WaitTime(float time, Action onEnd)
        {
            if (time > 0)
            {
                yield return new WaitForSeconds(time);
            }

            if (onEnd != null)
            {
                onEnd();
            }
        }

        /// <summary>
        /// Ждёт конца текущего кадра.
        /// </summary>
        public static Coroutine WaitForEndOfFrame(this MonoBehaviour script, Action callback)
        {
            return script.StartCoroutine(C_WaitForEndOfFrame(callback));
        }

        private static IEnumerator C_WaitForEndOfFrame(Action callback)
        {
            yield return new WaitForEndOfFrame();

            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Ожидает пока закончится указанный корутин.
        /// </summary>
        public static Coroutine WaitCoroutine(this MonoBehaviour script, Coroutine coroutine, Action callback)
        {
            return script.StartCoroutine(C_WaitCoroutine(coroutine, callback));
        }

        private static IEnumerator C_WaitCoroutine(Coroutine coroutine, Action callback)
        {
            yield return coroutine;

            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Каждый кадр передаёт в update прогресс от 0 до 1 за length секунд игрового времени (зависит от TimeScale).
        /// </summary>
        public static Coroutine StartGameTimeUpdate(this MonoBehaviour script, float length, Action<float> update)
        {
            return script.StartCoroutine(C_StartTimeUpdate(() => Time.time, length, update));
        }


        /// <summary>
        /// Каждый кадр передаёт в update прогресс от 0 до 1 за length секунд реального времени, даже если TimeScale = 0.
        /// </summary>
        public static Coroutine StartRealTimeUpdate(this MonoBehaviour script, float length, Action<float> update)
        {
            return script.StartCoroutine(C_StartTimeUpdate(() => Time.realtimeSinceStartup, length, update));
        }
        private static IEnumerator C_StartTimeUpdate(Func<float> timer, float length, Action<float> update)
        {
            float startTime = timer();
            float endTime = startTime + length;
            float currentTime = startTime;

            while (currentTime < endTime)
            {
                currentTime = timer();
                update(Mathf.InverseLerp(startTime, endTime, currentTime));
                yield return 0;
            }
            update(1);
        }

        /// <summary>
        /// Ждёт завершения всех переданных процедур.
        /// </summary>
        public static Coroutine ParallelCoroutines(this MonoBehaviour scropt, params Coroutine[] coroutines)
        {
            return scropt.StartCoroutine(C_ParallelCoroutines(coroutines));
        }

        private static IEnumerator C_ParallelCoroutines(Coroutine[] coroutines)
        {
            foreach (var coroutine in coroutines)
            {
                yield return coroutine;
            }
        }
    }
}
