// Stand-in for the WaveLib.AudioMixer library (a wrapper of the Windows mixer API), with only the
// members that the program calls. It is a software mixer with two playback devices of its own,
// each with a few stereo lines; it makes no sound. The lines belong to the device: every Mixer on
// a device hands out the same MixerLine objects, and a change of a line's volume or mute is
// reported to the Mixers on that device through the UI thread's message loop, after the change.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace WaveLib.AudioMixer
{
    public enum MixerType
    {
        PlayBackLine
    }

    public enum Channel
    {
        Left,
        Right,
        Mono
    }

    public class MixerDetail
    {
        public int DeviceId { get; set; }
        public string MixerName { get; set; }
        public bool SupportWaveOut { get; set; }

        public override string ToString()
        {
            return MixerName;
        }
    }

    public class MixerLine
    {
        internal int deviceId = -1;
        int left, right;
        bool mute;

        public uint Id { get; set; } = uint.MaxValue;
        public string Name { get; set; }
        public int Channels { get; set; } = 2;
        // The channel that Volume reads and writes; Mono is both
        public Channel Channel { get; set; }

        // 0-65535
        public int Volume
        {
            get { return Channel == Channel.Left ? left : Channel == Channel.Right ? right : Math.Max(left, right); }
            set
            {
                if (Channel != Channel.Right)
                    left = value;
                if (Channel != Channel.Left)
                    right = value;
                Mixer.Report(this);
            }
        }

        public bool Mute
        {
            get { return mute; }
            set
            {
                mute = value;
                Mixer.Report(this);
            }
        }
    }

    public class MixerLines : ReadOnlyCollection<MixerLine>
    {
        internal MixerLines(IList<MixerLine> lines) : base(lines)
        {
        }
    }

    public class Mixer
    {
        public delegate void MixerLineChangeHandler(Mixer mixer, MixerLine line);

        static readonly string[] deviceNames = { "Software Mixer 1", "Software Mixer 2" };
        static readonly string[] lineNames = { "Master", "Wave", "Line In", "Microphone" };
        static readonly List<MixerLine>[] deviceLines = new List<MixerLine>[deviceNames.Length];
        // Mixers with handlers, and the context of the thread that attached them
        static readonly List<KeyValuePair<Mixer, SynchronizationContext>> listeners = new List<KeyValuePair<Mixer, SynchronizationContext>>();

        static Mixer()
        {
            for (int device = 0; device < deviceNames.Length; device++)
            {
                deviceLines[device] = new List<MixerLine>();
                for (int i = 0; i < lineNames.Length; i++)
                {
                    MixerLine line = new MixerLine();
                    line.Id = (uint)((device + 1) << 16 | i);
                    line.Name = lineNames[i];
                    line.Channel = Channel.Mono;
                    line.Volume = 49152;
                    line.deviceId = device;
                    deviceLines[device].Add(line);
                }
            }
        }

        int deviceId = -1;
        MixerLineChangeHandler changed;

        // -1 chooses the default device, the first
        public int DeviceId
        {
            get { return deviceId == -1 ? 0 : deviceId; }
            set { deviceId = value; }
        }

        public List<MixerDetail> Devices
        {
            get
            {
                List<MixerDetail> devices = new List<MixerDetail>();
                for (int device = 0; device < deviceNames.Length; device++)
                    devices.Add(new MixerDetail { DeviceId = device, MixerName = deviceNames[device], SupportWaveOut = true });
                return devices;
            }
        }

        public MixerLines UserLines
        {
            get
            {
                int device = DeviceId;
                return new MixerLines(device < deviceLines.Length ? deviceLines[device] : new List<MixerLine>());
            }
        }

        public event MixerLineChangeHandler MixerLineChanged
        {
            add
            {
                lock (listeners)
                {
                    if (changed == null)
                        listeners.Add(new KeyValuePair<Mixer, SynchronizationContext>(this, SynchronizationContext.Current ?? new SynchronizationContext()));
                    changed += value;
                }
            }
            remove
            {
                lock (listeners)
                {
                    changed -= value;
                    if (changed == null)
                        listeners.RemoveAll(listener => listener.Key == this);
                }
            }
        }

        internal static void Report(MixerLine line)
        {
            if (line.deviceId < 0)
                return;
            lock (listeners)
            {
                foreach (KeyValuePair<Mixer, SynchronizationContext> listener in listeners)
                {
                    Mixer mixer = listener.Key;
                    if (mixer.DeviceId == line.deviceId)
                        listener.Value.Post(state => { MixerLineChangeHandler handler = mixer.changed; if (handler != null) handler(mixer, line); }, null);
                }
            }
        }
    }

    public class Mixers
    {
        public Mixer Playback { get; } = new Mixer();
    }
}
