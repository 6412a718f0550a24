/*
 * Rewrites an expression tree so that constant collections passed to method calls print their
 * elements when the tree is turned into text. VisitMethodCall swaps such constants for Printer<T>
 * lists whose ToString lists the items, and CacheManager.GetCacheKey hashes that text. Without the
 * swap, a constant List prints only its type name, so different lists of the same type would print
 * alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Quavanex.Linq
{
    /// <summary>
    ///     Expands local collection into constant items in an expression tree.
    /// </summary>
    public class LocalCollectionExpander : ExpressionVisitor
    {
        public static Expression Rewrite(Expression expression)
        {
            var m = new LocalCollectionExpander();
            return m.Visit(expression);
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var arguments =
                node.Method.GetParameters().Zip(node.Arguments, (p, a) => new {Param = p.ParameterType, Arg = a}).
                    ToLinkedList();
            var objectType = node.Object == null ? null : node.Object.Type;
            // The instance goes first so the list lines up with Update's object-then-arguments
            // order. A static call contributes a null argument with a null type.
            arguments.AddFirst(new {Param = objectType, Arg = node.Object});

            // Param != null is tested first, so the null argument of a static call never reaches
            // the NodeType check. Only a declared type of exactly IEnumerable<T> or List<T>
            // qualifies, and only when the argument is already a constant.
            var replacements = (from x in arguments
                                where x.Param != null && x.Param.IsGenericType
                                let typeDef = x.Param.GetGenericTypeDefinition()
                                where typeDef == typeof(IEnumerable<>) ||
                                      typeDef == typeof(List<>)
                                where x.Arg.NodeType == ExpressionType.Constant
                                let elementType = x.Param.GetGenericArguments().Single()
                                let printer = MakePrinter((ConstantExpression) x.Arg, elementType)
                                select new {Arg = x.Arg, Replacement = printer}).ToList();

            if (replacements.Any())
            {
                var newArguments = (from x in arguments
                                    let replacement = replacements.Where(r => r.Arg == x.Arg).Select(r => r.Replacement).SingleOrDefault() ?? x.Arg
                                    select replacement).ToList();
                // Update rebuilds the node with the replaced object and arguments, and
                // base.VisitMethodCall then visits its children.
                node = node.Update(newArguments.First(), newArguments.Skip(1));
            }

            return base.VisitMethodCall(node);
        }

        private ConstantExpression MakePrinter(ConstantExpression enumerable, Type elementType)
        {
            var collection = (IEnumerable) enumerable.Value;
            return Expression.Constant(
                                       Activator.CreateInstance(typeof (Printer<>).MakeGenericType(new[] {elementType}), collection));
        }

        private class Printer<T> : List<T>
        {
            public Printer(IEnumerable collection) => AddRange(collection.Cast<T>());


            /// <summary>
            /// Example: a constant List&lt;int&gt; holding 3 and 7 prints as {3|7}, and that text
            /// is what the fingerprint sees.
            /// </summary>
            public override string ToString() => "{" + this.ToConcatenatedString(t => t.ToString(), "|") + "}";
        }
    }
}
