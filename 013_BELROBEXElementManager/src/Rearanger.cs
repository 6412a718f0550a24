namespace BELROBEX.ElementManager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;

    public class MoveElementData
    {
        public MoveElementData(IBin from, IBin to, IRearangableElement element)
        {
            From = from;
            To = to;
            Element = element;
        }

        public IBin From { get; }
        public IBin To { get; }
        public IRearangableElement Element { get; }

        public override bool Equals(object other)
        {
            var m = other as MoveElementData;
            return m != null && Equals(m);
        }

        private bool Equals(MoveElementData other)
        {
            return From.Equals(other.From) && To.Equals(other.To) && Element.Equals(other.Element);
        }

        public override int GetHashCode()
        {
            return ((From.GetHashCode() * 397 ^ To.GetHashCode()) * 397) ^ Element.GetHashCode();
        }
    }

    public class Rearanger : IRearanger
    {
        /// <summary>
        /// Plans moves so that every bin stays under a common workload cap; the bins themselves are
        /// not changed.
        /// </summary>
        public List<MoveElementData> DoRearrange(IEnumerable<IBin> bins)
        {
            var moves = new List<MoveElementData>();

            var targetBins = bins.ToArray();

            // Nodes and their combined workload. (select all Elements of each target bin)
            var workloadPerNode = targetBins.SelectMany(b => b.Elements.Select(e => new KeyValuePair<IRearangableElement, int>(e, e.WorkLoadCost))).ToList();
            if (workloadPerNode.Count == 0)
            {
                return moves;
            }
            // The cap is the average per bin rounded up to a multiple of the largest single cost.
            // Example: total 25 over 2 bins with a largest cost of 5 gives 12.5, which rounds up
            // to 15.
            var maxNumberWorkloadPerBin = Ceil(workloadPerNode.Sum(kvp => kvp.Value) / (double) targetBins.Length, workloadPerNode.Max(kvp => kvp.Value));

            Logging.Write(KnownTracer.ElementPoller, TracingLevel.Information, $"ElementPoller: Workloads per node (#Nodes={workloadPerNode.Count}, MaxWorkloadPerPollerThread={maxNumberWorkloadPerBin}):");

            // Select all elements to be moved and enqueue them in a new queue.
            // This queue is then passed to the target elements queue to find the best bin for those.
            var applicableElements = new Queue<KeyValuePair<IBin, IRearangableElement>>();
            foreach (var bin in targetBins)
            {
                // The elements that remain once a bin's running total passes the cap become
                // candidates for a move.
                foreach (var element in AggregatedSkipWhile(bin.Elements, maxNumberWorkloadPerBin))
                {
                    applicableElements.Enqueue(new KeyValuePair<IBin, IRearangableElement>(bin, element));
                }
            }

            // Remaining capacity is measured against the bin's full current load, so it is
            // negative for overloaded bins, and a move can name the bin that already holds the
            // element.
            var targetBinsWithWorkload = new List<BinWorkLoad>(targetBins.Select(bin => new BinWorkLoad(bin, maxNumberWorkloadPerBin - bin.Elements.Sum(e => e.WorkLoadCost))));

            while (applicableElements.Count != 0)
            {
                var element = applicableElements.Dequeue();

                moves.Add(new MoveElementData(element.Key, GetNextBin(targetBinsWithWorkload, element), element.Value));
            }

            // only print out workload of pollerthread if we actually build a move list
            if (moves.Any())
            {
                // Print debug trace for all nodes that were considered.
                foreach (var el in workloadPerNode)
                {
                    Logging.Write(KnownTracer.ElementPoller, TracingLevel.Information, $" - Node {el.Key}: {el.Value}");
                }
            }

            return moves;
        }

        private int Ceil(double input, int step)
        {
            // Rounds input up to the next multiple of step; a zero step makes the division
            // non-finite.
            return (int) (Math.Ceiling(input/step)*step);
        }

        // Skips elements of the given sequence until maxWorkload is exceeded and returns the rest.
        private IEnumerable<IRearangableElement> AggregatedSkipWhile(IEnumerable<IRearangableElement> elements, int maxWorkload)
        {
            var aggregatedWorkload = 0;
            // The running total is captured by the lambda, so each enumeration must start from a
            // fresh call, or the total carries over.
            return elements.SkipWhile(e => (aggregatedWorkload += e.WorkLoadCost) <= maxWorkload);
        }

        private IBin GetNextBin(List<BinWorkLoad> targetBins, KeyValuePair<IBin, IRearangableElement> element)
        {
            // Enqueue element in target bin, which will get the element.
            // Replan all bins with new workload.
            var workload = element.Value.WorkLoadCost;

            // Greedily chooses the bin that keeps the most capacity after taking the element, then
            // reduces its capacity so later choices see the new load.
            var result = targetBins.OrderByDescending(x => x.RemainingWorkCapacity - workload).First();
            result.RemainingWorkCapacity = result.RemainingWorkCapacity - workload;
            return result.Bin;
        }

        private class BinWorkLoad
        {
            public BinWorkLoad(IBin bin, int remainingWorkCapacity)
            {
                Bin = bin;
                RemainingWorkCapacity = remainingWorkCapacity;
            }

            public IBin Bin { get; }
            public int RemainingWorkCapacity { get; set; }
        }
    }
}
