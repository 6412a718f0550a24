using System.Collections.Generic;

namespace BELROBEX.Common.Extensions
{
  public static class StatusExtensions
  {
    public static bool HasOnlyStatus<T>(this List<T> items, Status status) where T : IHaveStatus
    {
      foreach (T item in items)
        if (item.Status != status) return false;

      return true;
    }

    public static bool HasStatus<T>(this List<T> items, Status status) where T : IHaveStatus
    {
      foreach (T item in items)
        if (item.Status == status) return true;

      return false;
    }

    /// <summary>
    /// Get the merged status for a set of current states. Such merging
    /// can be useful for providing an overview of an unknown number
    /// of objects, e.g. the number of running SNMP sessions.
    /// </summary>
    /// <param name="items"></param>
    public static Status MergeStatus<T>(this List<T> items) where T : IHaveStatus
    {
      // An empty list is treated as Stopped.
      if (items.Count == 0)
        return Status.Stopped;
      // The order of these checks sets the priority. A failure or an unreachable item wins over
      // everything else, and a uniform state wins over any transition.
      if (items.HasStatus(Status.Failed))
        return Status.Failed;
      if (items.HasStatus(Status.Unreachable))
        return Status.Failed;
      if (items.HasOnlyStatus(Status.Started))
        return Status.Started;
      if (items.HasOnlyStatus(Status.Stopped))
        return Status.Stopped;
      if (items.HasStatus(Status.Stopping))
        return Status.Stopping;
      if (items.HasStatus(Status.Starting))
        return Status.Starting;
      // If one process is down, return ProcessesDown state to warn the user
      if (items.HasStatus(Status.Down))
        return Status.ProcessesDown;
      // If one process session is down, return ProcessesDown state to warn the user
      if (items.HasStatus(Status.ProcessesDown))
        return Status.ProcessesDown;

      // Reached only by mixes that none of the checks above cover.
      return Status.Unknown;
    }
  }
}
