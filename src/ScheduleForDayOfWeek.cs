/*
 * Holds one day's schedule: its list of track notes and its active and locked flags. It serializes
 * itself through ISerializable under three fixed keys, and the deserializing constructor reads the
 * same keys, so a renamed key stops data written earlier from loading.
 */
using System;
using System.Linq;
using System.Timers;
using System.Windows.Forms;

using System.Runtime.Serialization;

[Serializable()]
public class ScheduleForDayOfWeek : ISerializable
{
    public SortableBindingList<TrackScheduleNote> tracksNotesForDayOfWeek;
    public bool isActive;
    public bool isLocked;

    /// <summary>
    /// A new day starts with an empty list, active and unlocked.
    /// </summary>
    public ScheduleForDayOfWeek()
    {
        tracksNotesForDayOfWeek = new SortableBindingList<TrackScheduleNote>();
        this.isActive = true;
        this.isLocked = false;
    }

    /// <summary>
    /// Every key must be present in the data, and each value is cast to the type it was written
    /// with.
    /// </summary>
    public ScheduleForDayOfWeek(SerializationInfo info, StreamingContext ctxt)
    {
        //Get the values from info and assign them to the appropriate properties
        this.tracksNotesForDayOfWeek = (SortableBindingList<TrackScheduleNote>)info.GetValue("tracksNotesForDayOfWeek", typeof(SortableBindingList<TrackScheduleNote>));
        this.isActive = (bool)info.GetValue("isActive", typeof(bool));
        this.isLocked = (bool)info.GetValue("isLocked", typeof(bool));
    }

    //Serialization function.      
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        info.AddValue("tracksNotesForDayOfWeek", this.tracksNotesForDayOfWeek);
        info.AddValue("isActive", this.isActive);
        info.AddValue("isLocked", this.isLocked);
    }
}
