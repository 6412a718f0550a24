// Stand-in for the DevExpress.Internal helpers (DevExpress.Data) that the DevExpress source parts use:
// null-propagating With/Return/Do/If, sequence helpers (Yield, Flatten, Unfold, ForEach, MinBy, string
// joins), dictionary lookups with a default, the property helpers that read a member from a lambda, and
// EmptyArray.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace DevExpress.Internal
{
    public static class MayBe
    {
        public static TResult With<TInput, TResult>(this TInput o, Func<TInput, TResult> evaluator) where TInput : class where TResult : class
        {
            return o == null ? null : evaluator(o);
        }

        public static TResult Return<TInput, TResult>(this TInput o, Func<TInput, TResult> evaluator, Func<TResult> fallback) where TInput : class
        {
            return o != null ? evaluator(o) : fallback();
        }

        public static TInput Do<TInput>(this TInput o, Action<TInput> action) where TInput : class
        {
            if (o != null)
                action(o);
            return o;
        }

        public static TInput If<TInput>(this TInput o, Func<TInput, bool> evaluator) where TInput : class
        {
            return o != null && evaluator(o) ? o : null;
        }
    }

    public static class LinqExtensions
    {
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        public static T[] YieldToArray<T>(this T item)
        {
            return new[] { item };
        }

        public static T MinBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> getKey)
        {
            return source.OrderBy(getKey).First();
        }

        public static T MaxBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> getKey)
        {
            return source.OrderByDescending(getKey).First();
        }

        public static string ConcatStringsWithDelimiter(this IEnumerable<string> source, string delimiter)
        {
            return string.Join(delimiter, source);
        }

        // The text made from the string by format, or empty for an empty string.
        public static string WithString(this string value, Func<string, string> format)
        {
            return string.IsNullOrEmpty(value) ? string.Empty : format(value);
        }

        public static IEnumerable<T> YieldIfNotNull<T>(this T item) where T : class
        {
            if (item != null)
                yield return item;
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            int index = 0;
            foreach (T item in source)
                action(item, index++);
        }

        // Each item followed by everything below it, depth first.
        public static IEnumerable<T> Flatten<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> getItems)
        {
            foreach (T item in source)
            {
                yield return item;
                IEnumerable<T> children = getItems(item);
                if (children == null)
                    continue;
                foreach (T child in children.Flatten(getItems))
                    yield return child;
            }
        }

        // The seed, then next(seed), next(next(seed)), ... up to the first value for which stop is true.
        public static IEnumerable<T> Unfold<T>(this T seed, Func<T, T> next, Func<T, bool> stop)
        {
            for (T current = seed; !stop(current); current = next(current))
                yield return current;
        }
    }

    public static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> createValue)
        {
            TValue value;
            if (!dictionary.TryGetValue(key, out value))
            {
                value = createValue();
                dictionary.Add(key, value);
            }
            return value;
        }
    }

    public static class ExpressionHelper
    {
        public static string GetPropertyName<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> expression)
        {
            return GetMember(expression).Name;
        }

        // The component model's descriptor of the property the lambda reads (x => x.Name).
        public static PropertyDescriptor GetProperty<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> expression)
        {
            return TypeDescriptor.GetProperties(typeof(TOwner))[GetPropertyName(expression)];
        }

        // The method the lambda's body calls (x => x.Method(...)); anything else is rejected.
        public static MethodInfo GetArgumentMethodStrict<T>(Expression<Action<T>> expression)
        {
            MethodCallExpression call = expression.Body as MethodCallExpression;
            if (call == null)
                throw new ArgumentException("Expression is not a method call", "expression");
            return call.Method;
        }

        static MemberInfo GetMember(LambdaExpression expression)
        {
            Expression body = expression.Body;
            if (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;
            MemberExpression member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("Expression is not a member access", "expression");
            return member.Member;
        }
    }

    public static class EmptyArray<T>
    {
        public static readonly T[] Instance = new T[0];
    }
}
