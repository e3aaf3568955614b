/*
 * Lets the user edit a working copy of the main form's playback mixer device, mixer line and alarm
 * track path, and commits that copy back to MainForm only when "Apply and save" is pressed.
 * Opening the form can require the stored password, which is checked through a modal PasswordForm
 * while the constructor runs. The Windows autostart entry is read from the machine-wide Run key
 * when the form is built and written on apply. Schedule save and load are passed to
 * MainForm.SaveSettings and MainForm.LoadSettings.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using WaveLib.AudioMixer;

namespace Week_Scheduler
{
    public partial class SettingsForm : Form
    {

        /// <summary>
        /// Main form whose mixer, line and alarm path are copied in by the constructor and written
        /// back by button_ApplyAndSave_Click.
        /// </summary>
        MainForm mainform;

        public SettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Working mixer set, private to this form until apply; buttonSelectAndBindDevice_Click
        /// replaces it with the picker's result.
        /// </summary>
        Mixers mMixers;

        MixerLine selectedLine;

        string _password;
        /// <summary>
        /// Reads the per-user application registry on every get. If the value is absent, the
        /// default is written and returned, so the getter never returns null. Exceptions from the
        /// read are swallowed, leaving _password as it was before.
        /// </summary>
        public string password
        {
            get
            {
                RegistryKey reg = Application.UserAppDataRegistry;
                try
                {
                    _password = (String)reg.GetValue("password");
                }
                catch
                {}
                finally
                {
                    if (_password == null)
                    {
                        _password = "12345";
                        reg.SetValue("password", _password);
                    }

                }
                return _password;
            }

            // The setter persists the new value at once, with no apply step.
            set
            {
                _password = value;
                RegistryKey reg = Application.UserAppDataRegistry;
                reg.SetValue("password", _password);
            }

        }

        /// <summary>
        /// Copied from the main form in the constructor and written back only on apply, so a pick
        /// that is cancelled leaves the main form unchanged.
        /// </summary>
        string alarmTrackPath = "";

        /// <summary>
        /// Only the device and line ids are copied into new objects, so edits in this form do not
        /// touch the main form's mixer until apply. InitializeComponent must run before the button
        /// text and checkbox below are set.
        /// </summary>
        public SettingsForm(MainForm mainform)
        {
            this.mainform = mainform;

            mMixers = new Mixers();
            mMixers.Playback.DeviceId = mainform.mMixers.Playback.DeviceId;

            selectedLine = new MixerLine();
            selectedLine.Id = mainform.selectedLine.Id;

            alarmTrackPath = mainform.alarmTrackPath;

            InitializeComponent();

            Icon = mainform.Icon;

            buttonSelectAlarmingTack.Text = "Выбрать трек для кнопки \"" + mainform.buttonAlarm.Text + "\"";

            // The prompt is shown whenever the stored password is non-empty; storing an empty
            // string turns it off. It runs modally before this form is displayed.
            if (password != "")
            {
                if (mainform.WindowState != FormWindowState.Minimized)
                { Location = mainform.Location; };
                ShowPasswordForm();
            }

            // The Run key is opened read-only and is created if it is missing. The checkbox starts
            // checked when a value named after the product exists; read errors leave it unchecked.
            String subkey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\";
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(subkey, false);
            if (rk == null)
            {
                Registry.LocalMachine.CreateSubKey(subkey);
                rk = Registry.LocalMachine.OpenSubKey(subkey, false);
            }

            try
            {
                if (rk.GetValue(Application.ProductName) != null) { checkBox_AutoStart.Checked = true; }
                rk.Close();
            }
            catch { }


        }


        /// <summary>
        /// Places the form 30 pixels right of and below the main form, replacing any location set
        /// in the constructor; for example, main at (100, 200) gives (130, 230).
        /// </summary>
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            if (mainform.WindowState != FormWindowState.Minimized)
            {
                Point l = mainform.Location;
                l.X += 30;
                l.Y += 30;
                this.Location = l;
            }
        }

        PasswordForm passwordForm;

        /// <summary>
        /// The null check keeps a second prompt from opening while one is active.
        /// </summary>
        void ShowPasswordForm()
        {
            if (passwordForm == null)
            {
                passwordForm = new PasswordForm(this);
                passwordForm.FormClosed += new FormClosedEventHandler(passwordForm_FormClosed);
                passwordForm.ShowDialog();
            }
        }

        /// <summary>
        /// On a mismatch the settings form closes. The error box appears only if the user confirmed
        /// the entry, so cancelling closes without a message.
        /// </summary>
        void passwordForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (password == passwordForm.password)
            {
                passwordForm = null;
            }
            else
            {
                if (passwordForm.acceptedPassword)
                {
                    MessageBox.Show("Неверный пароль", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                passwordForm = null;
                Close();
            }
        }

        ChangePassword changePasswordForm;

        void ShowChangePasswordForm()
        {
            if (changePasswordForm == null)
            {
                changePasswordForm = new ChangePassword(this);
                changePasswordForm.FormClosed += new FormClosedEventHandler(changePasswordForm_FormClosed);
                changePasswordForm.ShowDialog();
            }
        }

        void changePasswordForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            changePasswordForm = null;
        }

        /// <summary>
        /// The mixer is swapped only when the device or line id differs. The change handler is
        /// removed from the old playback mixer before the swap and added to the new one, so events
        /// come only from the current device and are not attached twice.
        /// </summary>
        private void button_ApplyAndSave_Click(object sender, EventArgs e)
        {


            if (mMixers.Playback.DeviceId != mainform.mMixers.Playback.DeviceId || selectedLine.Id != mainform.selectedLine.Id)
            {

                mainform.mMixers.Playback.MixerLineChanged -= new Mixer.MixerLineChangeHandler(mainform.mMixer_MixerLineChanged);

                mainform.mMixers = mMixers;
                mainform.selectedLine = selectedLine;

                mainform.mMixers.Playback.MixerLineChanged += new Mixer.MixerLineChangeHandler(mainform.mMixer_MixerLineChanged);
            }

            mainform.alarmTrackPath = alarmTrackPath;

            // The line's mute follows buttonTranOn: a Standard FlatStyle mutes the line, and any
            // other style unmutes it.
            if (mainform.mMixers != null && mainform.selectedLine != null)
            {
                if (mainform.buttonTranOn.FlatStyle == FlatStyle.Standard)
                {
                    mainform.selectedLine.Mute = true;
                }
                else
                {
                    mainform.selectedLine.Mute = false;
                }
            }

            // Opens the Run key writable. When checked, the executable path is stored under the
            // product name; when unchecked, the value is deleted, and a missing value is ignored.
            String subkey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\";
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(subkey, true);
            if (rk == null)
            {
                Registry.LocalMachine.CreateSubKey(subkey);
                rk = Registry.LocalMachine.OpenSubKey(subkey, true);
            }
            if (checkBox_AutoStart.Checked)
            {
                rk.SetValue(Application.ProductName, Application.ExecutablePath);
            }
            else
            {
                try
                {
                    rk.DeleteValue(Application.ProductName);
                }
                catch { }
            }
            rk.Close();



            // Saves the applied device id and line id, the latter cast to int, for later runs.
            RegistryKey reg = Application.UserAppDataRegistry;
            reg.SetValue("deviceId", mainform.mMixers.Playback.DeviceId);
            reg.SetValue("selectedLineId", (int)mainform.selectedLine.Id);


            Close();
        }

        private void button_Cansel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void button_ChangePassword_Click(object sender, EventArgs e)
        {
            ShowChangePasswordForm();
        }

        /// <summary>
        /// Resets the working copy to the main form's current selection before opening the picker,
        /// which discards any earlier unapplied pick. Errors while showing the picker are ignored,
        /// and it is disposed in every case.
        /// </summary>
        private void buttonSelectAndBindDevice_Click(object sender, EventArgs e)
        {
            mMixers.Playback.DeviceId = mainform.mMixers.Playback.DeviceId;
            selectedLine = new MixerLine();
            selectedLine.Id = mainform.selectedLine.Id;
            PlayBackControls control = new PlayBackControls(selectedLine, mMixers);
            try
            {
                control.Icon = Icon;
                control.ShowDialog();
                selectedLine = control.selectedLine;
                mMixers = control.mMixers;
            }
            catch { }
            control.Dispose();
        }

        /// <summary>
        /// The path is kept only when the user confirms with OK, and it takes effect on apply.
        /// </summary>
        private void buttonSelectAlarmingTack_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.RestoreDirectory = true;
            ofd.Multiselect = false;
            ofd.Filter = "Все поддерживаемые типы (*.mp3;*.wav;*.wma)|*.mp3;*.wav;*.wma|MPEG аудиофайлы (*.mp3)|*.mp3|WAV аудиофайлы (*.wav)|*.wav|Windows Media Audio файлы (*.wma)|*.wma|All files (*.*)|*.*";
            ofd.FilterIndex = 1;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                alarmTrackPath = ofd.FileName;
            }


        }

        /// <summary>
        /// Saving is done by MainForm.SaveSettings, after which this form closes without applying
        /// its pending edits.
        /// </summary>
        private void buttonSaveSchedule_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.RestoreDirectory = true;
            sfd.Filter = "Файлы расписаний (*.app)|*.app|All files (*.*)|*.*";
            sfd.FilterIndex = 1;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                mainform.SaveSettings(sfd.FileName);
                Close();
            }
        }

        /// <summary>
        /// Loading is done by MainForm.LoadSettings, then this form closes; pending edits here are
        /// not applied.
        /// </summary>
        private void buttonLoadSchedule_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.RestoreDirectory = true;
            ofd.Multiselect = false;
            ofd.Filter = "Файлы расписаний (*.app)|*.app|All files (*.*)|*.*";
            ofd.FilterIndex = 1;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                mainform.LoadSettings(ofd.FileName);
                Close();
            }
        }
    }
}
