/*
 * Finds the direct child processes of a process by querying WMI for Win32_Process entries whose
 * ParentProcessID equals its Id, then opening each by its ProcessID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;

namespace BELROBEX.Common.Extensions
{
  public static class ProcessExtensions
  {
    public static IEnumerable<Process> GetChildProcesses(this Process process)
    {
      List<Process> children = new List<Process>();
      ManagementObjectSearcher searcher = new ManagementObjectSearcher(string.Format("Select * From Win32_Process Where ParentProcessID={0}", process.Id));
      foreach (var item in searcher.Get())
      {
        // GetProcessById throws if a listed child exits between the query and this call.
        children.Add(Process.GetProcessById(Convert.ToInt32(item["ProcessID"])));
      }
      return children;
    }
  }
}
