/*
 * View-model for QoS values: policer committed and peak rate and burst, a shaper rate and burst as
 * the advanced pair, best and worst case bandwidth, and policer and shaper useful values.
 * Bandwidth-type values are clamped into MinBandWidth..MaxBandWidth and burst-type values into
 * MinBurstSize..MaxBurstSize whenever they are set, and changing a limit re-clamps the stored
 * values. The editable setters raise notifications for the value and its Display text and run
 * ApplyCommand with this object, except best and worst case. Display strings give empty text while
 * hidden, "-" for zero, and the number otherwise.
 */
using System;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.EvveLia
{
  public class QosData : BaseControl
  {
    /// <summary>
    /// These backing fields are written directly by the constructor, which bypasses clamping and
    /// ApplyCommand.
    /// </summary>
    int bandWidth = 0;
    int burstSize = 0;
    bool isVisible = false;
    int peakBandWidth = 0;
    int peakBurstSize = 0;
    int bandWidthBestCase = 0;
    int bandWidthWorstCase = 0;
    int bandWidthAdvanced = 0;
    int burstSizeAdvanced = 0;

    public System.Windows.Input.ICommand ApplyCommand { get; set; }

    /// <summary>
    /// Useful policer and shaper values are not clamped; they stay 0 until set one by one or
    /// through the profile setters.
    /// </summary>
    int policerUsefulBandwidth = 0;
    int policerUsefulBurstSize = 0;
    int policerUsefulPeekBandwidth = 0;
    int policerUsefulPeekBurstSize = 0;

    int shaperUsefulBandwidth = 0;
    int shaperUsefulBurstSize = 0;
    int shaperUsefulPeekBandwidth = 0;
    int shaperUsefulPeekBurstSize = 0;

    public bool IsVisible
    {
      get { return isVisible; }
      // Every Display string that tests isVisible is notified here; the best and worst case
      // strings do not test it and are not included.
      set
      {
        isVisible = value;
        OnPropertyChanged("IsVisible");
        OnPropertyChanged("DisplayBandwidth");
        OnPropertyChanged("DisplayBurstSize");
        OnPropertyChanged("DisplayPeakBandwidth");
        OnPropertyChanged("DisplayPeakBurstSize");
        OnPropertyChanged("DisplayBandwidthAdvanced");
        OnPropertyChanged("DisplayBurstSizeAdvanced");
      }
    }

    int minBandWidth = 0;
    public int MinBandWidth
    {
      get { return minBandWidth; }
      set
      {
        minBandWidth = value;
        UpdateBandWidthProperties();
      }
    }

    /// <summary>
    /// Max defaults to Int32.MaxValue and Min to 0, so by default only negative values change: -5
    /// becomes 0.
    /// </summary>
    int  maxBandWidth = Int32.MaxValue;
    public int MaxBandWidth
    {
        get { return maxBandWidth; }
        set
        {
            maxBandWidth = value;
            UpdateBandWidthProperties();
        }
    }

    int minBurstSize = 0;
    public int MinBurstSize
    {
        get { return minBurstSize; }
        set
        {
            minBurstSize = value;
            UpdateBurstSizeProperties();
        }
    }

    int maxBurstSize = Int32.MaxValue;
    public int MaxBurstSize
    {
        get { return maxBurstSize; }
        set
        {
            maxBurstSize = value;
            UpdateBurstSizeProperties();
        }
    }

        /// <summary>
        /// Re-clamping goes through the setters, so each value raises its notifications even when
        /// nothing moved. For BandWidth, PeakBandWidth and BandWidthAdvanced it also runs
        /// ApplyCommand again. With limits 100..1000, a BandWidth of 50 becomes 100 and 5000
        /// becomes 1000.
        /// </summary>
        void UpdateBandWidthProperties()
        {
            // Math.Max applies the lower limit first and Math.Min the upper, so if Min exceeds Max
            // the result is Max: limits 500..200 turn 300 into 200.
            BandWidth = Math.Min(Math.Max(BandWidth, MinBandWidth), MaxBandWidth);
            BandWidthBestCase = Math.Min(Math.Max(BandWidthBestCase, MinBandWidth), MaxBandWidth);
            BandWidthWorstCase = Math.Min(Math.Max(BandWidthWorstCase, MinBandWidth), MaxBandWidth);
            PeakBandWidth = Math.Min(Math.Max(PeakBandWidth, MinBandWidth), MaxBandWidth);
            BandWidthAdvanced = Math.Min(Math.Max(BandWidthAdvanced, MinBandWidth), MaxBandWidth);
        }

        /// <summary>
        /// Burst values get the same treatment against MinBurstSize and MaxBurstSize, and each
        /// setter called here runs ApplyCommand.
        /// </summary>
        void UpdateBurstSizeProperties()
        {
            BurstSize = Math.Min(Math.Max(BurstSize, MinBurstSize), MaxBurstSize);
            PeakBurstSize = Math.Min(Math.Max(PeakBurstSize, MinBurstSize), MaxBurstSize);
            BurstSizeAdvanced = Math.Min(Math.Max(BurstSizeAdvanced, MinBurstSize), MaxBurstSize);
        }

    public int BandWidth
    {
      get { return bandWidth; }
      set
      {
        bandWidth = Math.Min(Math.Max(value, MinBandWidth), MaxBandWidth);
        OnPropertyChanged("BandWidth");
        OnPropertyChanged("DisplayBandwidth");
        // ApplyCommand runs on every set, even when the clamped value equals the old one.
        if (ApplyCommand != null) ApplyCommand.Execute(this);
      }
    }

    public string DisplayBandwidth
    {
        get
        {
            if (!isVisible) return "";
            // Zero means no value and shows as "-"; for example, 2000 shows "2000" without
            // separators, unlike the best and worst case strings.
            if (bandWidth != 0) return bandWidth.ToString();
            return "-";
        }
    }

    public int BandWidthBestCase
    {
      get { return bandWidthBestCase; }
      // Best and worst case values are clamped like BandWidth but never run ApplyCommand.
      set
      {
        bandWidthBestCase = Math.Min(Math.Max(value, MinBandWidth), MaxBandWidth);
        OnPropertyChanged("BandWidthBestCase");
        OnPropertyChanged("DisplayBandWidthBestCase");
      }
    }

    public int BandWidthWorstCase
    {
      get { return bandWidthWorstCase; }
      set
      {
        bandWidthWorstCase = Math.Min(Math.Max(value, MinBandWidth), MaxBandWidth);
        OnPropertyChanged("BandWidthWorstCase");
        OnPropertyChanged("DisplayBandWidthWorstCase");
      }
    }

    public string DisplayBandWidthBestCase
    {
        get
        {
            // N0 formats with the current culture's group separator and no decimals, for example
            // 1234567 as "1,234,567" in an English culture; zero still shows "-".
            if (bandWidthBestCase != 0)
                return String.Format("{0:N0}", bandWidthBestCase);
            return "-";
        }
    }

    public string DisplayBandWidthWorstCase
    {
        get
        {
            if (bandWidthWorstCase != 0)
                return String.Format("{0:N0}", bandWidthWorstCase);
            return "-";
        }
    }

    public int BurstSize
    {
      get { return burstSize; }
      set
      {
        burstSize = Math.Min(Math.Max(value, MinBurstSize), MaxBurstSize);
        OnPropertyChanged("BurstSize");
        OnPropertyChanged("DisplayBurstSize");
        if (ApplyCommand != null) ApplyCommand.Execute(this);
      }
    }

    public string DisplayBurstSize
    {
        get
        {
            if (!isVisible) return "";
            if (burstSize != 0) return burstSize.ToString();
            return "-";
        }
    }

    public int PeakBandWidth
    {
      get { return peakBandWidth; }
      set
      {
        peakBandWidth = Math.Min(Math.Max(value, MinBandWidth), MaxBandWidth);
        OnPropertyChanged("PeakBandWidth");
        OnPropertyChanged("DisplayPeakBandwidth");
        if (ApplyCommand != null) ApplyCommand.Execute(this);
      }
    }

    public string DisplayPeakBandwidth
    {
        get
        {
            if (!isVisible) return "";
            if (peakBandWidth != 0) return peakBandWidth.ToString();
            return "-";
        }
    }

    public int PeakBurstSize
    {
      get { return peakBurstSize; }
      set
      {
        peakBurstSize = Math.Min(Math.Max(value, MinBurstSize), MaxBurstSize);
        OnPropertyChanged("PeakBurstSize");
        OnPropertyChanged("DisplayPeakBurstSize");
        if (ApplyCommand != null) ApplyCommand.Execute(this);
      }
    }

    public string DisplayPeakBurstSize
    {
        get
        {
            if (!isVisible) return "";
            if (peakBurstSize != 0) return peakBurstSize.ToString();
            return "-";
        }
    }

    /// <summary>
    /// The advanced pair uses the same bandwidth and burst limits as the policer pair.
    /// </summary>
    public int BandWidthAdvanced
    {
        get { return bandWidthAdvanced; }
        set
        {
            bandWidthAdvanced = Math.Min(Math.Max(value, MinBandWidth), MaxBandWidth);
            OnPropertyChanged("BandWidthAdvanced");
            OnPropertyChanged("DisplayBandwidthAdvanced");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    public string DisplayBandwidthAdvanced
    {
        get
        {
            if (!isVisible) return "";
            if (bandWidthAdvanced != 0) return bandWidthAdvanced.ToString();
            return "-";
        }
    }

    public int BurstSizeAdvanced
    {
        get { return burstSizeAdvanced; }
        set
        {
            burstSizeAdvanced = Math.Min(Math.Max(value, MinBurstSize), MaxBurstSize);
            OnPropertyChanged("BurstSizeAdvanced");
            OnPropertyChanged("DisplayBurstSizeAdvanced");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    public string DisplayBurstSizeAdvanced
    {
        get
        {
            if (!isVisible) return "";
            if (burstSizeAdvanced != 0) return burstSizeAdvanced.ToString();
            return "-";
        }
    }

    /// <summary>
    /// This write-only property copies Cir, Cbs, Pir and Pbs into the four policer useful fields
    /// without notifications or ApplyCommand. The value must not be null.
    /// </summary>
    public BandwidthProfile PolicerUsefulBandwidthProfile
    {
      set 
      {
        policerUsefulBandwidth = value.Cir;
        policerUsefulBurstSize = value.Cbs;
        policerUsefulPeekBandwidth = value.Pir;
        policerUsefulPeekBurstSize = value.Pbs;
      }
    }

    public int PolicerUsefulBandwidth
    {
        get
        {
            return policerUsefulBandwidth;
        }
        set
        {
            // Unlike the profile setter, each single useful setter notifies and runs ApplyCommand.
            policerUsefulBandwidth = value;
            OnPropertyChanged("PolicerUsefulBandwidth");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    public int PolicerUsefulBurstSize
    {
        get
        {
            return policerUsefulBurstSize;
        }
        set
        {
            policerUsefulBurstSize = value;
            OnPropertyChanged("PolicerUsefulBurstSize");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    public int PolicerUsefulPeekBandwidth
    {
        get
        {
            return policerUsefulPeekBandwidth;
        }
        set
        {
            policerUsefulPeekBandwidth = value;
            OnPropertyChanged("PolicerUsefulPeekBandwidth");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    public int PolicerUsefulPeekBurstSize
    {
        get
        {
            return policerUsefulPeekBurstSize;
        }
        set
        {
            policerUsefulPeekBurstSize = value;
            OnPropertyChanged("PolicerUsefulPeekBurstSize");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    /// <summary>
    /// The shaper useful fields use the same mapping, also without notifications.
    /// </summary>
    public BandwidthProfile ShaperUsefulBandwidthProfile
    {
      set 
      {
        shaperUsefulBandwidth = value.Cir;
        shaperUsefulBurstSize = value.Cbs;
        shaperUsefulPeekBandwidth = value.Pir;
        shaperUsefulPeekBurstSize = value.Pbs;
      }
    }

    public int ShaperUsefulBandwidth
    {
        get
        {
            return shaperUsefulBandwidth;
        }
        set
        {
            shaperUsefulBandwidth = value;
            OnPropertyChanged("ShaperUsefulBandwidth");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    public int ShaperUsefulBurstSize
    {
        get
        {
            return shaperUsefulBurstSize;
        }
        set
        {
            shaperUsefulBurstSize = value;
            OnPropertyChanged("ShaperUsefulBurstSize");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    public int ShaperUsefulPeekBandwidth
    {
        get
        {
            return shaperUsefulPeekBandwidth;
        }
        set
        {
            shaperUsefulPeekBandwidth = value;
            OnPropertyChanged("ShaperUsefulPeekBandwidth");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    public int ShaperUsefulPeekBurstSize
    {
        get
        {
            return shaperUsefulPeekBurstSize;
        }
        set
        {
            shaperUsefulPeekBurstSize = value;
            OnPropertyChanged("ShaperUsefulPeekBurstSize");
            if (ApplyCommand != null) ApplyCommand.Execute(this);
        }
    }

    public bool IsProtectionOrHitless
    {
        get;
        private set;
    }

    public QosData(BandwidthProfile policer, BandwidthProfile shaper, System.Windows.Input.ICommand applyCommand, bool isProtectionOrHitless, bool isVisible = true)
    {
      // Policer Cir and Cbs fill the base pair, Pir and Pbs the peak pair, and shaper Cir and Cbs
      // the advanced pair; shaper Pir and Pbs and both useful sets are not read. No clamp,
      // notification or ApplyCommand happens here, and the limits still hold their defaults.
      this.bandWidth = policer.Cir;
      this.burstSize = policer.Cbs;
      this.bandWidthAdvanced = shaper.Cir;
      this.burstSizeAdvanced = shaper.Cbs;
      this.peakBandWidth = policer.Pir;
      this.peakBurstSize = policer.Pbs;
      this.isVisible = isVisible;
      // The setter is private, so the value is set only here.
      this.IsProtectionOrHitless = isProtectionOrHitless;
      ApplyCommand = applyCommand;
    }
  }
}
