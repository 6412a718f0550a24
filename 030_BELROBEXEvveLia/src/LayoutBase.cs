/*
 * Runs yFiles layouts on the graph control of an IMyGraphBase one at a time. PlayRelayout starts a
 * LayoutExecutor when none is running and otherwise queues the layouter. OnLayoutDoneHandler
 * clears the running executor, optionally saves the view, and starts the next queued layouter with
 * no animation. Only once the queue is empty does it run the after-layout command, rerender, fit
 * and refresh the display. Subclasses set ItsLayouter in their constructors, and every public
 * entry point funnels into PlayRelayout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GUIModel;
using yWorks.Canvas.Model;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Layout.Partial;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Model;
using GraphControl = yWorks.yFiles.UI.GraphControl;

namespace BELROBEX.EvveLia
{
  public abstract class LayoutBase : ILayoutBase
  {
    private ICommand circLayoutCommand;
    /// <summary>
    /// Works as the busy flag: non-null from Start until the finish handler runs, and while it is
    /// set new requests go to nextLayouters.
    /// </summary>
    private LayoutExecutor CurrentLayoutExecutor { get; set; }
    /// <summary>
    /// Save flag of the layout that is running now; queued requests keep their own flag in the
    /// tuple.
    /// </summary>
    private bool SaveAfterLayout { get; set; }
    public ILayouter ItsLayouter { get; protected set; }
    public bool IsLayoutDefault { get; set; }

    /// <summary>
    /// FIFO queue of pending layouters, each paired with its saveAfterLayout flag.
    /// </summary>
    readonly List<Tuple<ILayouter, bool>> nextLayouters = new List<Tuple<ILayouter, bool>>();
    private readonly ILayouter defaultViewLayouter;

    protected LayoutBase(IMyGraphBase graphBase)
    {
      this.ItsGraphBase = graphBase;
      this.defaultViewLayouter = new EmptyGroupLayouter();
      FitGraphBoundsAfterLayout = true;
      IsLayoutDefault = false;
    }

    /// <summary>
    /// Created on first access; plays ItsLayouter with 300 ms animation and no save.
    /// </summary>
    public ICommand ItsLayoutCommand => circLayoutCommand ?? (circLayoutCommand = new RelayCommand(() => DoItsLayoutNetwork(300, false)));

    public IMyGraphBase ItsGraphBase { get; set; }

    public IMyGroupGraphBase ItsGroupGraphBase => this.ItsGraphBase as IMyGroupGraphBase;

    #region ILayouter - Interface

    public ICommand ActionBeforeLayoutCommand { get; set; }
    public bool DoActionBeforeLayout { get; set; }
    public ICommand ActionAfterLayoutCommand { get; set;
    }

    public bool DoActionAfterLayout { get; set; }
    public bool FitGraphBoundsAfterLayout { get; set; }
    public bool RerenderGraphAfterLayout { get; set; }

    public virtual void DoItsLayoutNetwork(int animationTime = 300, bool saveAfterLayout = false)
    {
      this.PlayRelayout(TimeSpan.FromMilliseconds(animationTime), this.ItsLayouter, saveAfterLayout);
    }
 
    public void DoCustomLayoutNetwork(ILayouter layout, int animationTime = 300, bool saveAfterLayout = false)
    {
      this.PlayRelayout(TimeSpan.FromMilliseconds(animationTime), layout, saveAfterLayout);
    }

    public void DoDefaultViewLayoutNetwork(bool saveAfterLayout = false)
    {
      this.PlayRelayout(TimeSpan.FromMilliseconds(0), this.defaultViewLayouter, saveAfterLayout);
    }
   
    /// <summary>
    /// Drops every pending request and forgets the running executor, so the next PlayRelayout
    /// starts at once instead of queueing.
    /// </summary>
    public virtual void ClearLayouters()
    {
      this.nextLayouters.Clear();
      this.CurrentLayoutExecutor = null;
    }

    #endregion
    private void PlayRelayout(TimeSpan animationTime, ILayouter layouter, bool saveAfterLayout = false)
    {
      if (layouter == null)
        return;
      // A null layouter, unit-test mode or a missing graph control ends the call silently, and
      // nothing is queued.
      if (Statics.UnitTesting)
        return;
      if (this.ItsGraphBase?.ItsGraphControl == null)
        return;
      if (CurrentLayoutExecutor != null)
      {
        // A layouter already waiting is removed first, so it runs only once, at the end, with the
        // newest save flag; queue [A,B] plus A becomes [B,A].
        this.nextLayouters.RemoveAll(l => l.Item1.Equals(layouter));
        this.nextLayouters.Add(new Tuple<ILayouter, bool>(layouter, saveAfterLayout));
      }
      else
      { 
        if (this.ActionBeforeLayoutCommand != null && this.DoActionBeforeLayout)
          ActionBeforeLayoutCommand.Execute(null);
        // Set before Start so the finish handler reads the flag of this run.
        SaveAfterLayout = saveAfterLayout;
        // The viewport is animated only when FitGraphBoundsAfterLayout is set.
        this.CurrentLayoutExecutor = new LayoutExecutor((GraphControl)this.ItsGraphBase.ItsGraphControl, this.ItsGraphBase.ItsGraphVM, layouter)
        {
          Duration = animationTime,
          FinishHandler = this.OnLayoutDoneHandler,
          AnimateViewport = this.FitGraphBoundsAfterLayout
        };
        this.CurrentLayoutExecutor.Start();
      }
    }

    private void OnLayoutDoneHandler(object sender, EventArgs args)
    {
      this.CurrentLayoutExecutor = null;
      if (SaveAfterLayout)
      {
        // The argument is true when the layout service reports no default layout.
        this.ItsGraphBase.SaveView(!GUIModel.Statics.ItsIModel.GraphsLayoutService.HasDefaultLayout());
        SaveAfterLayout = false;
      }
      if (nextLayouters.Count > 0)
      {
        var to = this.nextLayouters[0];
        this.nextLayouters.RemoveAt(0);
        // Queued layouts always run with zero duration, and the return defers all after-layout
        // steps until the last queued one finishes.
        this.PlayRelayout(TimeSpan.FromMilliseconds(0), to.Item1, to.Item2);
        return;
      } 
      else if (nextLayouters.Count == 0 && this.ActionAfterLayoutCommand != null && this.DoActionAfterLayout)
        this.ActionAfterLayoutCommand.Execute(null); 
      if (this.RerenderGraphAfterLayout)
        this.ItsGraphBase.RerenderCommand.Execute(null);
      if (this.FitGraphBoundsAfterLayout)
        this.ItsGraphBase.FitCommand.Execute(null);
      // The graph control is cast to CanvasControl to force a visual update.
      if (this.ItsGraphBase.ItsGraphControl != null)
        ((yWorks.Canvas.CanvasControl)this.ItsGraphBase.ItsGraphControl).UpdateVisual();
      this.ItsGraphBase.InvalidateDisplays();
    }
  }
}
