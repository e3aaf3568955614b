/*
 * Lets the user pick one playback line of one output device. LoadComboSettings fills the combo
 * with a "Default" entry and the devices from mMixers.Playback. LoadLines then writes the chosen
 * device's id into mMixers.Playback.DeviceId and builds one label and one check box for each entry
 * of UserLines. Clicking a box clears the others and stores that box's line in selectedLine, while
 * changing the device rebuilds the row and resets the choice. The caller passes in the mixers and
 * the current line, and can read selectedLine and the device id from mMixers after the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using WaveLib.AudioMixer;

namespace Week_Scheduler
{
    public class PlayBackControls : Form
    {
        /// <summary>
        /// Dispose only disposes it when it is not null, and InitializeComponent here never assigns
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The chosen line; it may be null when passed in, which LoadLines checks before comparing
        /// Ids.
        /// </summary>
        public MixerLine selectedLine = null;
        public Mixers mMixers = null;

        //Элементы формы
        private ComboBox cboOutputDevices;
        private Button buttonOK;
        /// <summary>
        /// Parallel arrays: index i of each holds the label and the check box for UserLines[i], and
        /// LoadLines replaces both together.
        /// </summary>
        private Label[] lblArray;
        private CheckBox[] chkBoxSelectArray;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.cboOutputDevices = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cboOutputDevices
            // 
            this.cboOutputDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cboOutputDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOutputDevices.Location = new System.Drawing.Point(12, 70);
            this.cboOutputDevices.Name = "cboOutputDevices";
            this.cboOutputDevices.Size = new System.Drawing.Size(192, 21);
            this.cboOutputDevices.TabIndex = 2;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(351, 68);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(82, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // PlayBackControls
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(445, 103);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.cboOutputDevices);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(2000, 520);
            this.MinimumSize = new System.Drawing.Size(0, 130);
            this.Name = "PlayBackControls";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Контроль устройств воспроизведения";
            this.ResumeLayout(false);

        }

        #endregion

        //Конструктор
        public PlayBackControls(MixerLine line, Mixers mixers)
        {
            mMixers = mixers;
            selectedLine = line;
            InitializeComponent();
            // Mono leaves controls anchored only to the bottom out of an AutoSize form's size, and
            // then moves them up over the lines; there they are anchored to the top instead.
            if (Type.GetType("Mono.Runtime") != null)
                cboOutputDevices.Anchor = buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // LoadComboSettings must run before LoadLines, because LoadLines reads the combo's
            // SelectedItem to choose the device.
            this.LoadComboSettings();
            this.LoadLines(MixerType.PlayBackLine);
            // The handler is attached only after the combo is filled and selected, so setting
            // SelectedIndex during loading neither clears the choice nor shows the warning.
            cboOutputDevices.SelectedIndexChanged += new EventHandler(cboOutputDevices_SelectedIndexChanged);
        }

        void cboOutputDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // LoadLines writes the combo's device into mMixers.Playback.DeviceId, so the old id is
            // captured first. On a real device change, the checks are cleared and selectedLine becomes
            // a new line with Id 0, so no line id from the previous device remains and the line
            // that was passed in or clicked keeps its own Id.
            int oldDevId = mMixers.Playback.DeviceId;
            this.LoadLines(MixerType.PlayBackLine);
            // Picking the same device again leaves the id unchanged, so the rebuilt boxes keep the
            // current selection.
            if (oldDevId != mMixers.Playback.DeviceId)
            {
                foreach (CheckBox chkBox in this.chkBoxSelectArray)
                {
                    chkBox.Checked = false;
                }
                selectedLine = new MixerLine();
                selectedLine.Id = 0;
                MessageBox.Show("Необходимо заново сделать выбор устройства", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        //Заполняем комбобокс
        private void LoadComboSettings()
        {
            //Добавляем устройство по умолчанию
            MixerDetail mixerDetailDefault = new MixerDetail();
            // The "Default" entry is always first, with DeviceId -1. It is selected unless the loop
            // below finds the current device among the real ones.
            mixerDetailDefault.DeviceId = -1;
            mixerDetailDefault.MixerName = "Default";
            mixerDetailDefault.SupportWaveOut = true;
            cboOutputDevices.Items.Add(mixerDetailDefault);
            cboOutputDevices.SelectedIndex = 0;

            //Добавляем остальные устройства
            foreach (MixerDetail mDetail in this.mMixers.Playback.Devices)
            {
                cboOutputDevices.Items.Add(mDetail);
                // Example: with DeviceId 1 and devices with ids 0 and 1, the items are Default at
                // 0, device 0 at 1 and device 1 at 2, so index 2 ends up selected.
                if (mDetail.DeviceId == mMixers.Playback.DeviceId)
                    cboOutputDevices.SelectedIndex = cboOutputDevices.Items.Count - 1;
            }
        }

        //Заполняем группу наборами dev
        private void LoadLines(MixerType mixerType)
        {
            //Удаляем устаревшие элементы
            if (chkBoxSelectArray != null)
            {
                // On the first call the arrays are null and nothing is removed. Later calls
                // dispose and remove every old label and box and shrink the form to its minimum
                // size, so AutoSize can grow it around the new row.
                for (int ind = 0; ind < chkBoxSelectArray.Length; ind++)
                {
                    lblArray[ind].Dispose();
                    chkBoxSelectArray[ind].Dispose();
                    Controls.Remove(lblArray[ind]);
                    Controls.Remove(chkBoxSelectArray[ind]);
                    Size = this.MinimumSize;
                }
            }
            
            // Only PlayBackLine builds controls; any other MixerType leaves the form with just the
            // combo and the button.
            if (mixerType == MixerType.PlayBackLine)
            {
                // UserLines is read only after DeviceId is set from the combo's item, which is -1
                // for the Default entry.
                mMixers.Playback.DeviceId = ((MixerDetail)cboOutputDevices.SelectedItem).DeviceId;
                MixerLines lines = mMixers.Playback.UserLines;
                lblArray = new Label[lines.Count]; //Линии отображенные для выбора
                chkBoxSelectArray = new CheckBox[lines.Count];
                for (int i = 0; i < lines.Count; i++)
                {
                    MixerLine _curLine = lines[i];

                    //выводим линии
                    lblArray[i] = new Label();
                    // Each line takes an 85-pixel column; the y position shifts by 225 per MixerType value.
                    lblArray[i].Location = new System.Drawing.Point(i * 85, 10 + ((int)mixerType * 225));
                    lblArray[i].Name = "lblArray" + ((int)mixerType).ToString() + i.ToString();
                    lblArray[i].Size = new System.Drawing.Size(85, 26);
                    lblArray[i].TabIndex = 10;
                    lblArray[i].TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                    lblArray[i].Text = _curLine.Name;
                    this.Controls.Add(lblArray[i]);

                    chkBoxSelectArray[i] = new CheckBox();
                    // Example: for the second line (i = 1) the label sits at x 85 and its box at x
                    // 105, 30 pixels below the label's top.
                    chkBoxSelectArray[i].Location = new System.Drawing.Point(i * 85 + 20, 40 + ((int)mixerType * 225));
                    chkBoxSelectArray[i].Name = "deviceSelect" + ((int)mixerType).ToString() + i.ToString();
                    chkBoxSelectArray[i].Size = new System.Drawing.Size(70, 16);
                    chkBoxSelectArray[i].TabIndex = 10;
                    // The Tag carries the MixerLine, so the click handler gets the line without an
                    // index lookup.
                    chkBoxSelectArray[i].Tag = _curLine;
                    chkBoxSelectArray[i].Text = "Выбрать";
                    if (selectedLine != null && selectedLine.Id == _curLine.Id)
                        chkBoxSelectArray[i].Checked = true;
                    chkBoxSelectArray[i].Click += new System.EventHandler(this.chkBoxSelect_Click);
                    this.Controls.Add(chkBoxSelectArray[i]);
                }
            }
        }

        private void chkBoxSelect_Click(object sender, EventArgs e)
        {
            // The cast relies on every box being built by LoadLines with a MixerLine in its Tag.
            CheckBox checkedBox = (CheckBox)sender;
            MixerLine _line = (MixerLine)checkedBox.Tag;
            //  Only 1 device allowed to select.
            foreach (CheckBox chkBox in this.chkBoxSelectArray)
            {
                // Every box except the clicked one is cleared. The clicked one keeps the state its
                // click gave it, and selectedLine is set to its line.
                if (chkBox != checkedBox)
                    chkBox.Checked = false;
                else
                    selectedLine = _line;
            }
        }

        /// <summary>
        /// Closes without touching selectedLine or the device id, so the caller can read both
        /// afterwards.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
