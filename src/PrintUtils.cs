/*
 * Builds text for logging from sequences and arbitrary object graphs, and wraps each build in a
 * PrintQuery so the string is produced only when ToString is first called. The PrintAll overloads
 * all pass a projection and a separator to PrintAllText. PrettyPrint walks an object's fields by
 * reflection through GetInstanceFields from ReflectionUtils and tags each visited reference with
 * an index, so a repeated or cyclic reference is printed once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Vellatix
{
    public static class PrintUtils
    {
        /// <summary>
        /// A separator goes before each element and one more closes a non-empty list, so [1, 2]
        /// with ";\t" gives "[;\t1;\t2;\t]" while an empty sequence gives "[]". Null elements and
        /// null projections are written as markers, so neither print nor ToString is called on
        /// null.
        /// </summary>
        private static string PrintAllText<T, TPrint>(this IEnumerable<T> list, Func<T, TPrint> print, string separator)
        {
            if (ReferenceEquals(list, null))
            {
                return "[list is null]";
            }

            StringBuilder builder = new StringBuilder();
            builder.Append("[");

            bool hasInner = false;
            foreach (var element in list)
            {
                hasInner = true;
                builder.Append(separator);

                if (ReferenceEquals(element, null))
                {
                    builder.Append(" element is null ");
                    continue;
                }

                var text = print(element);
                builder.Append(ReferenceEquals(text, null) ? " print is null " : text.ToString());
            }

            if (hasInner)
            {
                builder.Append(separator);
            }

            builder.Append("]");
            return builder.ToString();
        }

        /// <summary>
        /// Отложенная печать списка; преобразование в строку происходит только в конце.
        /// </summary>
        public static PrintQuery PrintAll<T, TPrint>(this IEnumerable<T> list, Func<T, TPrint> print, string separator)
        {
            // The list is captured, not enumerated, so a lazy sequence is walked only at the first
            // ToString of the query and shows its contents at that moment.
            return new PrintQuery(() => PrintAllText(list, print, separator));
        }

        /// <summary>
        /// Отложенная печать списка; преобразование в строку происходит только в конце.
        /// </summary>
        public static PrintQuery PrintAll<T, TPrint>(this IEnumerable<T> list, Func<T, TPrint> print)
        {
            return list.PrintAll(print, ";\t");
        }

        /// <summary>
        /// Отложенная печать списка; преобразование в строку происходит только в конце.
        /// </summary>
        public static PrintQuery PrintAll<T>(this IEnumerable<T> list, string separator)
        {
            return list.PrintAll(e => e, separator);
        }

        /// <summary>
        /// Отложенная печать списка; преобразование в строку происходит только в конце.
        /// </summary>
        public static PrintQuery PrintAll<T>(this IEnumerable<T> list)
        {
            return list.PrintAll(e => e, ";\t");
        }

        /// <summary>
        /// Для обычной печати произвольных классов, печатает все поля, в том числе и секретные.
        /// Отложенная печать; преобразование в строку происходит только в конце.
        /// </summary>
        public static PrintQuery PrettyPrint(this object obj)
        {
            return new PrintQuery(() =>
                                  {
                                      StringBuilder builder = new StringBuilder();
                                      // The depth budget of 100 limits nesting; once it runs out,
                                      // nothing is appended for the deeper value.
                                      obj.PrettyPrint(new LinkedList<object>(), builder, 100);
                                      return builder.ToString();
                                  });
        }

        private static void PrettyPrint(this object obj, ICollection<object> used, StringBuilder sb, int stackIndex)
        {
            if (stackIndex <= 0)
            {
                return;
            }

            if (obj == null)
            {
                sb.Append("null ");
                return;
            }

            Type type = obj.GetType();
            // Primitives, strings and Unity objects are leaves written with their own ToString, so
            // the fields of a Unity object are never walked.
            if (type.IsPrimitive || type == typeof(string) || obj is UnityEngine.Object)
            {
                sb.Append(obj);
                sb.Append("; ");
                return;
            }

            // The index is the object's position in used, found by reference; if the object is
            // absent it equals used.Count, which is the index the Add below gives it. Example: the
            // third new object prints "&2 ", and any later reference to it prints "&2 " and stops
            // there.
            int index = 0;
            foreach (var u in used)
            {
                if (ReferenceEquals(u, obj))
                {
                    break;
                }
                index++;
            }

            sb.Append("&");
            sb.Append(index);
            sb.Append(" ");

            if (index < used.Count)
            {
                return;
            }
            used.Add(obj);

            IList list = obj as IList;
            if (list != null)
            {
                sb.Append("[");
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].PrettyPrint(used, sb, stackIndex - 1);
                }
                sb.Append("]");
                return;
            }

            sb.Append("{ ");
            foreach (var field in type.GetInstanceFields())
            {
                sb.Append(field.Name + " = ");
                field.GetValue(obj).PrettyPrint(used,sb,stackIndex - 1);
            }
            sb.Append("} ");
        }

        /// <summary>
        /// Memoizes print: the first ToString runs the delegate and stores the text, and later
        /// calls return that text even if the data has changed.
        /// </summary>
        public class PrintQuery
        {
            public readonly Func<string> print;

            private string _text;
            /// <summary>
            /// Kept apart from _text so that a null result from print is also cached and not
            /// computed again.
            /// </summary>
            private bool _hasText;

            public PrintQuery(Func<string> print)
            {
                this.print = print;
            }

            public override string ToString()
            {
                if (!_hasText)
                {
                    _text = print();
                    _hasText = true;
                }
                return _text;
            }
        }
    }
}
