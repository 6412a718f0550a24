// Stand-in for yWorks yFiles for WPF graph decoration (yWorks.yFiles.UI.Model GraphDecorator and its
// lookup decorators): what callers set is kept and answered by the items' Lookup.
using System;
using System.Collections.Generic;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.Input;

namespace yWorks.yFiles.UI.Model
{
    /// <summary>Decides the implementation of one interface for the items of one kind.</summary>
    public class LookupDecorator<TItem, TInterface> where TItem : class where TInterface : class
    {
        private readonly List<Func<TItem, Type, object>> rules = new List<Func<TItem, Type, object>>();
        private static readonly object Hidden = new object();

        internal object Lookup(TItem item, Type type)
        {
            return type == typeof(TInterface) ? LookupBefore(rules.Count, item, type) : null;
        }

        /// <summary>The answer of the rules added before the given one (the latest rule wins).</summary>
        private object LookupBefore(int count, TItem item, Type type)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                var answer = rules[i](item, type);
                if (answer == Hidden) return null;
                if (answer != null) return answer;
            }
            return null;
        }

        /// <summary>Wraps what the item had before with the wrapper's answer.</summary>
        public void SetImplementationWrapper(Func<TItem, TInterface, TInterface> wrapper)
        {
            int index = rules.Count;
            rules.Add((item, type) => (object)wrapper(item, LookupBefore(index, item, type) as TInterface) ?? Hidden);
        }

        public void SetImplementation(TInterface implementation)
        {
            rules.Add((item, type) => (object)implementation ?? Hidden);
        }

        public void SetImplementation(TItem forItem, TInterface implementation)
        {
            rules.Add((item, type) => item == forItem ? (object)implementation ?? Hidden : null);
        }

        public void SetImplementation(Predicate<TItem> predicate, TInterface implementation)
        {
            rules.Add((item, type) => predicate(item) ? (object)implementation ?? Hidden : null);
        }

        public void SetFactory(Func<TItem, TInterface> factory)
        {
            rules.Add((item, type) => (object)factory(item) ?? Hidden);
        }

        public void SetFactory(Predicate<TItem> predicate, Func<TItem, TInterface> factory)
        {
            rules.Add((item, type) => predicate(item) ? (object)factory(item) ?? Hidden : null);
        }

        public void HideImplementation()
        {
            rules.Add((item, type) => Hidden);
        }

        public void HideImplementation(Predicate<TItem> predicate)
        {
            rules.Add((item, type) => predicate(item) ? Hidden : null);
        }

        /// <summary>Adds a chain link that is asked for the item; what it hands on goes to the earlier rules.</summary>
        public void AddChainLink(IContextLookupChainLink link)
        {
            rules.Add((item, type) => link.Lookup(item, type));
        }
    }

    /// <summary>The decorators of one kind of item.</summary>
    public class ItemDecorator<TItem> where TItem : class
    {
        private readonly List<Func<TItem, Type, object>> lookups = new List<Func<TItem, Type, object>>();

        protected LookupDecorator<TItem, TInterface> Create<TInterface>() where TInterface : class
        {
            var decorator = new LookupDecorator<TItem, TInterface>();
            lookups.Add((item, type) => decorator.Lookup(item, type));
            return decorator;
        }

        internal object Lookup(TItem item, Type type)
        {
            foreach (var lookup in lookups)
            {
                var found = lookup(item, type);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class NodeDecorator : ItemDecorator<INode>
    {
        public NodeDecorator()
        {
            HighlightDecorator = Create<IHighlightInstaller>();
            SelectionDecorator = Create<ISelectionInstaller>();
            ReshapeHandleProviderDecorator = Create<IReshapeHandleProvider>();
            PortCandidateProviderDecorator = Create<IPortCandidateProvider>();
            SizeConstraintProviderDecorator = Create<ISizeConstraintProvider<INode>>();
        }

        public LookupDecorator<INode, IHighlightInstaller> HighlightDecorator { get; private set; }
        public LookupDecorator<INode, ISelectionInstaller> SelectionDecorator { get; private set; }
        public LookupDecorator<INode, IReshapeHandleProvider> ReshapeHandleProviderDecorator { get; private set; }
        public LookupDecorator<INode, IPortCandidateProvider> PortCandidateProviderDecorator { get; private set; }
        public LookupDecorator<INode, ISizeConstraintProvider<INode>> SizeConstraintProviderDecorator { get; private set; }
    }

    public class EdgeDecorator : ItemDecorator<IEdge>
    {
        public EdgeDecorator()
        {
            HighlightDecorator = Create<IHighlightInstaller>();
            SelectionDecorator = Create<ISelectionInstaller>();
        }

        public LookupDecorator<IEdge, IHighlightInstaller> HighlightDecorator { get; private set; }
        public LookupDecorator<IEdge, ISelectionInstaller> SelectionDecorator { get; private set; }
    }

    public class PortDecorator : ItemDecorator<IPort>
    {
        public PortDecorator()
        {
            HighlightDecorator = Create<IHighlightInstaller>();
            SelectionDecorator = Create<ISelectionInstaller>();
            EdgeIntersectionDecorator = Create<IEdgeIntersectionCalculator>();
        }

        public LookupDecorator<IPort, IHighlightInstaller> HighlightDecorator { get; private set; }
        public LookupDecorator<IPort, ISelectionInstaller> SelectionDecorator { get; private set; }
        public LookupDecorator<IPort, IEdgeIntersectionCalculator> EdgeIntersectionDecorator { get; private set; }
    }

    public class LabelDecorator : ItemDecorator<ILabel>
    {
        public LabelDecorator()
        {
            HighlightDecorator = Create<IHighlightInstaller>();
        }

        public LookupDecorator<ILabel, IHighlightInstaller> HighlightDecorator { get; private set; }
    }

    /// <summary>The decorators of a graph's items.</summary>
    public class GraphDecorator
    {
        public GraphDecorator(IGraph graph)
        {
            Graph = graph;
            NodeDecorator = new NodeDecorator();
            EdgeDecorator = new EdgeDecorator();
            PortDecorator = new PortDecorator();
            LabelDecorator = new LabelDecorator();
        }

        public IGraph Graph { get; private set; }
        public NodeDecorator NodeDecorator { get; private set; }
        public EdgeDecorator EdgeDecorator { get; private set; }
        public PortDecorator PortDecorator { get; private set; }
        public LabelDecorator LabelDecorator { get; private set; }

        internal object Lookup(IModelItem item, Type type)
        {
            if (item is INode) return NodeDecorator.Lookup((INode)item, type);
            if (item is IEdge) return EdgeDecorator.Lookup((IEdge)item, type);
            if (item is IPort) return PortDecorator.Lookup((IPort)item, type);
            if (item is ILabel) return LabelDecorator.Lookup((ILabel)item, type);
            return null;
        }
    }

    /// <summary>Gives a graph's decorator.</summary>
    public static class GraphDecoratorExtensions
    {
        public static GraphDecorator GetDecorator(this IGraph graph)
        {
            return graph.Lookup(typeof(GraphDecorator)) as GraphDecorator;
        }
    }
}
