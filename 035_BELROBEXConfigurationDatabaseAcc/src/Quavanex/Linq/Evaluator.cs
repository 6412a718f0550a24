using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Quavanex.Linq
{
    /// <summary>
    ///     Evaluates the parts of an expression tree that do not depend on its parameters and puts their values in as
    ///     constants, so that two queries with the same values print alike.
    /// </summary>
    public static class Evaluator
    {
        /// <summary>
        /// Replaces each largest subtree whose nodes all pass canBeEvaluated by the constant it evaluates to.
        /// </summary>
        public static Expression PartialEval(Expression expression, Func<Expression, bool> canBeEvaluated)
        {
            HashSet<Expression> candidates = new Nominator(canBeEvaluated).Nominate(expression);
            return new SubtreeEvaluator(candidates).Visit(expression);
        }

        private class SubtreeEvaluator : ExpressionVisitor
        {
            private readonly HashSet<Expression> candidates;

            public SubtreeEvaluator(HashSet<Expression> candidates)
            {
                this.candidates = candidates;
            }

            public override Expression Visit(Expression node)
            {
                if (node == null)
                    return null;

                if (!candidates.Contains(node))
                    return base.Visit(node);

                if (node.NodeType == ExpressionType.Constant)
                    return node;

                return Expression.Constant(Expression.Lambda(node).Compile().DynamicInvoke(null), node.Type);
            }
        }

        /// <summary>
        /// Finds the nodes that can be evaluated: a node qualifies when it and all of its children do.
        /// </summary>
        private class Nominator : ExpressionVisitor
        {
            private readonly Func<Expression, bool> canBeEvaluated;
            private HashSet<Expression> candidates;
            private bool cannotBeEvaluated;

            public Nominator(Func<Expression, bool> canBeEvaluated)
            {
                this.canBeEvaluated = canBeEvaluated;
            }

            public HashSet<Expression> Nominate(Expression expression)
            {
                candidates = new HashSet<Expression>();
                Visit(expression);
                return candidates;
            }

            public override Expression Visit(Expression node)
            {
                if (node == null)
                    return null;

                bool saved = cannotBeEvaluated;
                cannotBeEvaluated = false;
                base.Visit(node);

                if (!cannotBeEvaluated)
                {
                    if (canBeEvaluated(node))
                        candidates.Add(node);
                    else
                        cannotBeEvaluated = true;
                }

                cannotBeEvaluated |= saved;
                return node;
            }
        }
    }
}
