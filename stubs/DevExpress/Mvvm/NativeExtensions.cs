// Stand-in for DevExpress.Mvvm.Native helpers: MayBe (null-propagating With/Return/Do/If), LinqExtensions
// (ForEach, Yield, YieldToArray, Flatten), DictionaryExtensions (GetOrAdd), ExpressionHelper
// (property names and members from lambdas) and GuardHelper (argument checks).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace DevExpress.Mvvm.Native
{
    public static class MayBe
    {
        public static TResult With<TInput, TResult>(this TInput o, Func<TInput, TResult> evaluator)
            where TInput : class where TResult : class
        {
            return o == null ? null : evaluator(o);
        }

        public static TResult Return<TInput, TResult>(this TInput o, Func<TInput, TResult> evaluator, Func<TResult> fallback)
            where TInput : class
        {
            return o != null ? evaluator(o) : fallback();
        }

        public static TResult Return<TInput, TResult>(this TInput? o, Func<TInput, TResult> evaluator, Func<TResult> fallback)
            where TInput : struct
        {
            return o.HasValue ? evaluator(o.Value) : fallback();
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
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }

        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        public static T[] YieldToArray<T>(this T item)
        {
            return new[] { item };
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
    }

    public static class DictionaryExtensions
    {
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
        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            return GetMember(expression).Name;
        }

        public static string GetPropertyName<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> expression)
        {
            return GetMember(expression).Name;
        }

        public static PropertyInfo GetProperty<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> expression)
        {
            PropertyInfo property = GetMember(expression) as PropertyInfo;
            if (property == null)
                throw new ArgumentException("Expression is not a property access", "expression");
            return property;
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

    public static class GuardHelper
    {
        public static void ArgumentNotNull(object value, string argumentName)
        {
            if (value == null)
                throw new ArgumentNullException(argumentName);
        }
    }
}
