using System;

/// <summary>
/// One row of a schedule (or of the pre-melody list). The grids bind to its properties by
/// DataPropertyName; the schedule file stores it with BinaryFormatter.
/// </summary>
[Serializable()]
public class TrackScheduleNote : ICloneable
{
    public string trackName { get; set; }
    public string trackPath { get; set; }
    public string trackFunctionNote { get; set; }
    public string prewMelodyName { get; set; }
    public string prewMelodyPath { get; set; }

    public DateTime startTimeOfTrack { get; set; } = DateTime.MinValue;
    // Lengths are counted from DateTime.MinValue
    public DateTime durationOfTrack { get; set; } = DateTime.MinValue;
    public DateTime durationOfPrewMelody { get; set; } = DateTime.MinValue;

    /// <summary>
    /// The track's length plus its pre-melody's.
    /// </summary>
    public DateTime totalDurationOfTrack
    {
        get { return durationOfTrack.AddTicks(durationOfPrewMelody.Ticks); }
    }

    // 0-100
    public byte volume { get; set; } = 100;
    public byte prewMelodyVolume { get; set; } = 100;

    public bool trackIsLocked { get; set; }
    public bool trackIsPlaying { get; set; }
    public bool trackIsConflicted { get; set; }
    public bool trackIsExist { get; set; } = true;
    public bool trackIsActive { get; set; } = true;

    public object Clone()
    {
        return MemberwiseClone();
    }
}
