// Stand-in for Devart LinqConnect tables and queries (Devart.Data.Linq.Table, CompiledQuery, DataLoadOptions):
// queries are translated to SQL by linq2db; this layer reads their rows in full before handing them on, so
// that deferred associations may query the same connection while the caller walks the results.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Devart.Data.Linq.Mapping;

namespace Devart.Data.Linq
{
    public interface ITable : IQueryable
    {
        DataContext Context { get; }
        void InsertOnSubmit(object entity);
        void DeleteOnSubmit(object entity);
        void Attach(object entity);
    }

    public sealed class Table<TEntity> : Query<TEntity>, ITable where TEntity : class
    {
        internal Table(DataContext context, IQueryable<TEntity> inner)
            : base(new QueryProvider(context, inner.Provider), inner.Expression)
        {
            Context = context;
        }

        public DataContext Context { get; }

        public void InsertOnSubmit(TEntity entity) => Context.Tracker.Insert(entity);

        public void InsertAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : TEntity
        {
            foreach (TSubEntity entity in entities.ToList())
            {
                InsertOnSubmit(entity);
            }
        }

        public void DeleteOnSubmit(TEntity entity) => Context.Tracker.Delete(entity);

        public void DeleteAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : TEntity
        {
            foreach (TSubEntity entity in entities.ToList())
            {
                DeleteOnSubmit(entity);
            }
        }

        public void Attach(TEntity entity) => Context.Tracker.Attach(entity);

        void ITable.InsertOnSubmit(object entity) => InsertOnSubmit((TEntity)entity);
        void ITable.DeleteOnSubmit(object entity) => DeleteOnSubmit((TEntity)entity);
        void ITable.Attach(object entity) => Attach((TEntity)entity);
    }

    public class Query<T> : IOrderedQueryable<T>
    {
        private readonly QueryProvider provider;

        internal Query(QueryProvider provider, Expression expression)
        {
            this.provider = provider;
            Expression = expression;
        }

        public Expression Expression { get; }
        public Type ElementType => typeof(T);
        public IQueryProvider Provider => provider;

        public IEnumerator<T> GetEnumerator() => provider.ExecuteList<T>(Expression).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Hands the expression to linq2db's provider and completes the loads that the context asks for.</summary>
    internal sealed class QueryProvider : IQueryProvider
    {
        private readonly DataContext context;
        private readonly IQueryProvider inner;

        public QueryProvider(DataContext context, IQueryProvider inner)
        {
            this.context = context;
            this.inner = inner;
        }

        public IQueryable CreateQuery(Expression expression)
        {
            Type element = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(Query<>).MakeGenericType(element), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this, expression }, null);
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => new Query<TElement>(this, expression);

        public object Execute(Expression expression) => Loaded(inner.Execute(expression));

        public TResult Execute<TResult>(Expression expression) => Loaded(inner.Execute<TResult>(expression));

        public List<T> ExecuteList<T>(Expression expression) => Loaded(inner.CreateQuery<T>(expression).ToList());

        private TResult Loaded<TResult>(TResult result)
        {
            context.Tracker.CompleteLoads();
            return result;
        }
    }

    /// <summary>Associations to read together with their entities, instead of on first use.</summary>
    public sealed class DataLoadOptions
    {
        internal readonly List<MemberInfo> Members = new List<MemberInfo>();

        public void LoadWith<T>(Expression<Func<T, object>> expression)
        {
            Expression body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            Members.Add(((MemberExpression)body).Member);
        }

        public void LoadWith(LambdaExpression expression)
        {
            Expression body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            Members.Add(((MemberExpression)body).Member);
        }
    }

    /// <summary>Compiled queries: the expression is compiled once; each call builds and runs its query on the given context.</summary>
    public static class CompiledQuery
    {
        public static Func<TArg0, TResult> Compile<TArg0, TResult>(Expression<Func<TArg0, TResult>> query) where TArg0 : DataContext => query.Compile();

        public static Func<TArg0, TArg1, TResult> Compile<TArg0, TArg1, TResult>(Expression<Func<TArg0, TArg1, TResult>> query) where TArg0 : DataContext => query.Compile();

        public static Func<TArg0, TArg1, TArg2, TResult> Compile<TArg0, TArg1, TArg2, TResult>(Expression<Func<TArg0, TArg1, TArg2, TResult>> query) where TArg0 : DataContext => query.Compile();

        public static Func<TArg0, TArg1, TArg2, TArg3, TResult> Compile<TArg0, TArg1, TArg2, TArg3, TResult>(Expression<Func<TArg0, TArg1, TArg2, TArg3, TResult>> query) where TArg0 : DataContext => query.Compile();

        public static Func<TArg0, TArg1, TArg2, TArg3, TArg4, TResult> Compile<TArg0, TArg1, TArg2, TArg3, TArg4, TResult>(Expression<Func<TArg0, TArg1, TArg2, TArg3, TArg4, TResult>> query) where TArg0 : DataContext => query.Compile();
    }

    public sealed class CompiledQueryCache
    {
        private CompiledQueryCache()
        {
        }

        public static CompiledQueryCache RegisterDataContext(Type dataContextType) => new CompiledQueryCache();
    }
}
