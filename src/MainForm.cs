/*
 * Holds mixer, line and balance state shared with the broadcast-volume handlers.
 */
using System.Windows.Forms;
using WaveLib.AudioMixer;

namespace Week_Scheduler {
	public partial class MainForm : Form {
		public Mixers mMixers;
		bool mAvoidEvents;
		public MixerLine selectedLine;
		float balance;
	}
}
