using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.IO;
using WaveLib.AudioMixer;

namespace Week_Scheduler {
	public partial class MainForm : Form {
		#region Переменные
		private const int WM_QUERYENDSESSION = 0x11;
		public const string setFile = "AppData.app";
		// Читаем пути к файлам
		public string alarmTrackPath = System.Windows.Forms.Application.StartupPath + @"\Alarm.wav";
		[Flags]
		public enum ErrAndWarn {
			fileIsNotExist = 0x0001, startTimeCollision = 0x0100, all = fileIsNotExist | startTimeCollision
		}
		// Список расписания по дням недели
		SortableBindingList<TrackScheduleNote> resourceData = new SortableBindingList<TrackScheduleNote>();
		List<TrackScheduleNote> dataGridBuffer = new List<TrackScheduleNote>();
		string fileIsNotExist_ = "";
		string startTimeCollision_ = "";
		bool alarmingFlag = false;
		int prevVolumeRight=0, prevVolumeLeft = 0;
		int prevPlayerVolume;
		bool prevMute;
		bool systemShutdown;
		bool _closeMainForm;
		string[] rusDayOfWeeks = { "Понедельник", "Вторник", "Среда", "Четверг", "Пятница", "Суббота", "Воскресенье" };
		int prevVolumeValue = 0;
		bool mainFormStartedDayOfWeek = false;
		bool mainFormStarted = false;
		Color prevBackColor_;
		PrewMelodyForm prewMelodyForm = null;
		bool playingComplete = true;
		SettingsForm settingsForm = null;
		bool isOpened = false;
		Color dataGridViewColor;
		DataGridView dataGridViewEffected_ = null;
		System.Windows.Forms.Timer dataGridViewEffectDelay;
		DateTime currentDateTime;
		System.Windows.Forms.Timer scheduleWatcher;

		KeyProtection keyProtection;
		#region Декларация иконок
		Icon iconAppActive;
		Icon iconAppScheduleNoActive;
		Icon iconAppSchedulerDisable;
		#endregion

		int currentSecond, currentDayOfWeek;
		bool lastKeyExist;
		List<ScheduleForDayOfWeek> tracksNotes;
		SortableBindingList<TrackScheduleNote> prewMelodies;
		bool deleteFromResourceDataPastedItems = false;
		int currentSelectedDayOfWeek;
		public Player playerTrack;
		Player audioFilePropertier;
		TrackScheduleNote currTrack;
		bool skipMessage = false;

		#region Декларация изображений
		private System.Drawing.Bitmap trackLockedImage;
		private System.Drawing.Bitmap volumeImage;
		#endregion

		DataGridViewCellStyle altCellStyle;

		#endregion

		#region Трансляция для резервных каналов
		private void InitTranslationDrive() {

			mMixers = new WaveLib.AudioMixer.Mixers();
			selectedLine = new MixerLine();
			trackBarMicLevel.LargeChange = 10000;
			trackBarMicLevel.Maximum = 65535;
			trackBarMicLevel.SmallChange = 6553;
			trackBarMicLevel.TickFrequency = 6553;
			RegistryKey reg = Application.UserAppDataRegistry;

			try {
				mMixers.Playback.DeviceId = (int)reg.GetValue( "deviceId" );
			}
			catch {
			}
			try {
				selectedLine.Id = (uint)(int)reg.GetValue( "selectedLineId" );
			}
			catch {
			}

			int micLevel = 0;
			try {
				micLevel = (int)reg.GetValue( "micLevel" );
			}
			catch {
				micLevel = 0;
			}

			try {
				String buf = (String)reg.GetValue( "alarmTrackPath" );
				if( buf != null ) {
					alarmTrackPath = buf;
				}
			}
			catch {
			}

			bool deviceIdExist = false;
			foreach( WaveLib.AudioMixer.MixerDetail detail in mMixers.Playback.Devices ) {
				if( mMixers.Playback.DeviceId == detail.DeviceId ) {
					deviceIdExist = true;
					break;
				}
			}

			if( deviceIdExist && selectedLine.Id != uint.MaxValue ) {
				MixerLines lines = mMixers.Playback.UserLines;
				foreach( MixerLine line in lines ) {
					if( selectedLine.Id == line.Id ) {
						selectedLine = line;

						int volume = 0;
						if( line.Channels != 2 ) {
							volume = line.Volume;
							prevVolumeRight = volume;
							prevVolumeLeft = volume;
						}
						else {
							line.Channel = Channel.Left;
							int left = line.Volume;
							line.Channel = Channel.Right;
							int right = line.Volume;
							prevVolumeRight = right;
							prevVolumeLeft = left;
						}
						prevMute = line.Mute;
						break;
					}
				}
			}

			mMixers.Playback.MixerLineChanged += new Mixer.MixerLineChangeHandler( mMixer_MixerLineChanged );
			trackBarMicLevel.ValueChanged += new EventHandler( trackBarMicLevel_ValueChanged );
			selectedLine.Mute = true;

			if( micLevel >= 0 ) {
				trackBarMicLevel.Value = micLevel;
			}
		}


		void DisposeCriticalTranslationObjects() {

			mMixers.Playback.MixerLineChanged -= new Mixer.MixerLineChangeHandler( mMixer_MixerLineChanged );
			trackBarMicLevel.ValueChanged -= new EventHandler( trackBarMicLevel_ValueChanged );

			RegistryKey reg = Application.UserAppDataRegistry;
			if( alarmTrackPath != "" && alarmTrackPath != null ) {
				reg.SetValue( "alarmTrackPath", alarmTrackPath );
			}
			if( selectedLine.Id != uint.MaxValue ) {
				reg.SetValue( "micLevel", trackBarMicLevel.Value );
				selectedLine.Channel = Channel.Right;
				selectedLine.Volume = prevVolumeRight;
				selectedLine.Channel = Channel.Left;
				selectedLine.Volume = prevVolumeLeft;
				selectedLine.Mute = prevMute;
			}
		}

		private void buttonAlarm_Click( object sender, EventArgs e ) {
			System.Windows.Forms.Button button = ( Button )sender;

			if( alarmTrackPath != "" && alarmTrackPath != null ) {
				if( !alarmingFlag ) {
					alarmingFlag = true;
					button.BackColor = Color.FromArgb( 255, 64, 64 );
					button.FlatStyle = FlatStyle.Flat;
					playerTrack.Open( alarmTrackPath );
					playerTrack.PlayLoop();
				}
				else {
					alarmingFlag = false;
					playerTrack.Stop();
					playerTrack.Close();
					button.BackColor = SystemColors.Control;
					button.FlatStyle = FlatStyle.Standard;
				}
			}
			else {
				alarmingFlag = false;
				button.BackColor = SystemColors.Control;
				button.FlatStyle = FlatStyle.Standard;
				MessageBox.Show( "Не выбран трек для кнопки \""+button.Text+"\"",
				    "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		

		private void buttonTranOn_Click( object sender, EventArgs e ) {
			if( selectedLine.Id == uint.MaxValue ) {		// Не назначено устройство трансляции
				MessageBox.Show( "Не назначено устройство для этой функции", "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return;
			}

			System.Windows.Forms.Button button = ( Button )sender;
			if( selectedLine != null ) {
				if( selectedLine.Mute ) {
					prevPlayerVolume = playerTrack.VolumeAll;
					playerTrack.VolumeAll = 0;
					selectedLine.Mute = false;
					button.BackColor = Color.FromArgb( 64, 200, 64 );
					button.FlatStyle = FlatStyle.Flat;
				}
				else {
					selectedLine.Mute = true;
					playerTrack.VolumeAll = prevPlayerVolume;
					button.BackColor = SystemColors.Control;
					button.FlatStyle = FlatStyle.Standard;
				}
			}
			else {
				MessageBox.Show( "Не задано устройство для оповещения. Проверьте настройки.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		void trackBarMicLevel_ValueChanged( object sender, EventArgs e ) {
			if( mAvoidEvents )
				return;

			MixerLine line = selectedLine;
			if( line.Channels != 2 ) {
				line.Channel = Channel.Mono;
				line.Volume = trackBarMicLevel.Value;
			}
			else {
				int volume = 0;
				line.Channel = Channel.Left;
				int left = line.Volume;
				line.Channel = Channel.Right;
				int right = line.Volume;
				if( left > right ) {
					volume = left;
					if( left != 0 && right != 0 ) {
						balance = volume > 0 ? -( 1.0f - ( float )right / ( float )left ) : 0.0f;
					}
					else if( left != 0 ) {
						balance = -1.0f;
					}
				}
				else {
					volume = right;
					if( left != 0 && right != 0 ) {
						balance = volume > 0 ? 1.0f - ( float )left / ( float )right : 0.0f;
					}
					else if( right != 0 ) {
						balance = 1.0f;
					}
				}

				if( balance == 0 ) {
					//center
					line.Channel = Channel.Mono;
					line.Volume = trackBarMicLevel.Value;
				}
				else if( balance < 0 ) {
					//left
					line.Channel = Channel.Left;
					line.Volume = trackBarMicLevel.Value;
					line.Channel = Channel.Right;
					line.Volume = ( int )( trackBarMicLevel.Value * ( 1 + balance ) );
				}
				else {
					//right
					line.Channel = Channel.Right;
					line.Volume = trackBarMicLevel.Value;
					line.Channel = Channel.Left;
					line.Volume = ( int )( trackBarMicLevel.Value * ( 1 - balance ) );
				}
			}
		}

		public void mMixer_MixerLineChanged( Mixer mixer, MixerLine line ) {
			mAvoidEvents = true;
			try {
				if( selectedLine != null ) {
					if( selectedLine == line ) {
						int volume = 0;
						if( line.Channels != 2 ) {
							volume = line.Volume;
						}
						else {
							line.Channel = Channel.Left;
							int left = line.Volume;
							line.Channel = Channel.Right;
							int right = line.Volume;
							if( left > right ) {
								volume = left;
								if( left != 0 && right != 0 ) {
									balance = volume > 0 ? -( 1.0f - ( float )right / ( float )left ) : 0.0f;
								}
							}
							else {
								volume = right;
								if( left != 0 && right != 0 ) {
									balance = volume > 0 ? 1.0f - ( float )left / ( float )right : 0.0f;
								}
							}
						}
						if( volume >= 0 ) {
							trackBarMicLevel.Value = volume;
						}
					}
				}
			}
			finally {
				mAvoidEvents = false;
			}
		}

		#endregion




		#region Автогенерированный код

		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing ) {
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.Tuesday = new System.Windows.Forms.TabPage();
			this.tabControlWeekDays = new System.Windows.Forms.TabControl();
			this.Monday = new System.Windows.Forms.TabPage();
			this.checkBoxEnableScheduleForDayOfWeek = new System.Windows.Forms.CheckBox();
			this.pictureBoxVolume = new System.Windows.Forms.PictureBox();
			this.labelCurrentDayOfWeek = new System.Windows.Forms.Label();
			this.labelCurrentDate = new System.Windows.Forms.Label();
			this.labelCurrentTime = new System.Windows.Forms.Label();
			this.buttonPauseCurrentTrack = new System.Windows.Forms.Button();
			this.buttonRemoveTracks = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.comboBoxListOfPrewMelody = new System.Windows.Forms.ComboBox();
			this.buttonEditListOfPrewMelody = new System.Windows.Forms.Button();
			this.buttonPlaySelectedTrack = new System.Windows.Forms.Button();
			this.buttonAddTracks = new System.Windows.Forms.Button();
			this.buttonStopCurrentTrack = new System.Windows.Forms.Button();
			this.trackBarVolume = new System.Windows.Forms.TrackBar();
			this.contextMenuStripDataGridView = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemRecalculateSelected = new System.Windows.Forms.ToolStripMenuItem();
			this.richTextBoxWarnings = new System.Windows.Forms.RichTextBox();
			this.Wednesday = new System.Windows.Forms.TabPage();
			this.Thursday = new System.Windows.Forms.TabPage();
			this.Friday = new System.Windows.Forms.TabPage();
			this.Saturday = new System.Windows.Forms.TabPage();
			this.Sunday = new System.Windows.Forms.TabPage();
			this.checkBoxDisableSheduller = new System.Windows.Forms.CheckBox();
			this.notifyIcon_TrayIcon = new System.Windows.Forms.NotifyIcon( this.components );
			this.buttonAlarm = new System.Windows.Forms.Button();
			this.buttonTranOn = new System.Windows.Forms.Button();
			this.buttonExit = new System.Windows.Forms.Button();
			this.buttonSettings = new System.Windows.Forms.Button();
			this.trackBarMicLevel = new System.Windows.Forms.TrackBar();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.dataGridViewSchedule = new DragDropAbleDataGridView();
			this.tabControlWeekDays.SuspendLayout();
			this.Monday.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBoxVolume ) ).BeginInit();
			this.groupBox1.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.trackBarVolume ) ).BeginInit();
			this.contextMenuStripDataGridView.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.trackBarMicLevel ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBox1 ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize )( this.dataGridViewSchedule ) ).BeginInit();
			this.SuspendLayout();
			// 
			// Tuesday
			// 
			this.Tuesday.Location = new System.Drawing.Point( 4, 22 );
			this.Tuesday.Name = "Tuesday";
			this.Tuesday.Padding = new System.Windows.Forms.Padding( 3 );
			this.Tuesday.Size = new System.Drawing.Size( 784, 458 );
			this.Tuesday.TabIndex = 1;
			this.Tuesday.Text = "Вторник     ";
			this.Tuesday.UseVisualStyleBackColor = true;
			// 
			// tabControlWeekDays
			// 
			this.tabControlWeekDays.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.tabControlWeekDays.Controls.Add( this.Monday );
			this.tabControlWeekDays.Controls.Add( this.Tuesday );
			this.tabControlWeekDays.Controls.Add( this.Wednesday );
			this.tabControlWeekDays.Controls.Add( this.Thursday );
			this.tabControlWeekDays.Controls.Add( this.Friday );
			this.tabControlWeekDays.Controls.Add( this.Saturday );
			this.tabControlWeekDays.Controls.Add( this.Sunday );
			this.tabControlWeekDays.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
			this.tabControlWeekDays.Location = new System.Drawing.Point( 0, 0 );
			this.tabControlWeekDays.Name = "tabControlWeekDays";
			this.tabControlWeekDays.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.tabControlWeekDays.SelectedIndex = 0;
			this.tabControlWeekDays.Size = new System.Drawing.Size( 792, 484 );
			this.tabControlWeekDays.TabIndex = 0;
			this.tabControlWeekDays.DrawItem += new System.Windows.Forms.DrawItemEventHandler( this.tabControlWeekDays_DrawItem );
			this.tabControlWeekDays.SelectedIndexChanged += new System.EventHandler( this.tabControlWeekDays_SelectedIndexChanged );
			// 
			// Monday
			// 
			this.Monday.Controls.Add( this.checkBoxEnableScheduleForDayOfWeek );
			this.Monday.Controls.Add( this.pictureBoxVolume );
			this.Monday.Controls.Add( this.labelCurrentDayOfWeek );
			this.Monday.Controls.Add( this.labelCurrentDate );
			this.Monday.Controls.Add( this.labelCurrentTime );
			this.Monday.Controls.Add( this.buttonPauseCurrentTrack );
			this.Monday.Controls.Add( this.buttonRemoveTracks );
			this.Monday.Controls.Add( this.groupBox1 );
			this.Monday.Controls.Add( this.buttonPlaySelectedTrack );
			this.Monday.Controls.Add( this.buttonAddTracks );
			this.Monday.Controls.Add( this.buttonStopCurrentTrack );
			this.Monday.Controls.Add( this.trackBarVolume );
			this.Monday.Controls.Add( this.dataGridViewSchedule );
			this.Monday.Controls.Add( this.richTextBoxWarnings );
			this.Monday.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
			System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			this.Monday.Location = new System.Drawing.Point( 4, 22 );
			this.Monday.Name = "Monday";
			this.Monday.Padding = new System.Windows.Forms.Padding( 3 );
			this.Monday.Size = new System.Drawing.Size( 784, 458 );
			this.Monday.TabIndex = 0;
			this.Monday.Text = "Понедельник ";
			this.Monday.UseVisualStyleBackColor = true;
			// 
			// checkBoxEnableScheduleForDayOfWeek
			// 
			this.checkBoxEnableScheduleForDayOfWeek.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.checkBoxEnableScheduleForDayOfWeek.AutoSize = true;
			this.checkBoxEnableScheduleForDayOfWeek.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold,
			System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			this.checkBoxEnableScheduleForDayOfWeek.Location = new System.Drawing.Point( 5, 435 );
			this.checkBoxEnableScheduleForDayOfWeek.Name = "checkBoxEnableScheduleForDayOfWeek";
			this.checkBoxEnableScheduleForDayOfWeek.Size = new System.Drawing.Size( 200, 20 );
			this.checkBoxEnableScheduleForDayOfWeek.TabIndex = 7;
			this.checkBoxEnableScheduleForDayOfWeek.Text = "Понедельник - активно";
			this.checkBoxEnableScheduleForDayOfWeek.UseVisualStyleBackColor = true;
			// 
			// pictureBoxVolume
			// 
			this.pictureBoxVolume.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.pictureBoxVolume.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pictureBoxVolume.Image = global::Week_Scheduler.Properties.Resources.volume1;
			this.pictureBoxVolume.Location = new System.Drawing.Point( 9, 409 );
			this.pictureBoxVolume.Name = "pictureBoxVolume";
			this.pictureBoxVolume.Size = new System.Drawing.Size( 19, 20 );
			this.pictureBoxVolume.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxVolume.TabIndex = 14;
			this.pictureBoxVolume.TabStop = false;
			// 
			// labelCurrentDayOfWeek
			// 
			this.labelCurrentDayOfWeek.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.labelCurrentDayOfWeek.Font = new System.Drawing.Font( "Courier New", 18F, ( ( System.Drawing.FontStyle )( ( System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic ) ) ),
			System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			this.labelCurrentDayOfWeek.Location = new System.Drawing.Point( 591, 422 );
			this.labelCurrentDayOfWeek.Name = "labelCurrentDayOfWeek";
			this.labelCurrentDayOfWeek.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.labelCurrentDayOfWeek.Size = new System.Drawing.Size( 187, 33 );
			this.labelCurrentDayOfWeek.TabIndex = 13;
			this.labelCurrentDayOfWeek.Text = "     ";
			this.labelCurrentDayOfWeek.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelCurrentDate
			// 
			this.labelCurrentDate.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.labelCurrentDate.Font = new System.Drawing.Font( "Courier New", 18F, ( ( System.Drawing.FontStyle )( ( System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic ) ) ),
			System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			this.labelCurrentDate.Location = new System.Drawing.Point( 591, 384 );
			this.labelCurrentDate.Name = "labelCurrentDate";
			this.labelCurrentDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.labelCurrentDate.Size = new System.Drawing.Size( 187, 33 );
			this.labelCurrentDate.TabIndex = 12;
			this.labelCurrentDate.Text = "     ";
			this.labelCurrentDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelCurrentTime
			// 
			this.labelCurrentTime.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.labelCurrentTime.Font = new System.Drawing.Font( "Courier New", 26.25F, ( ( System.Drawing.FontStyle )( ( System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic ) ) ),
			System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			this.labelCurrentTime.Location = new System.Drawing.Point( 591, 333 );
			this.labelCurrentTime.Name = "labelCurrentTime";
			this.labelCurrentTime.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.labelCurrentTime.Size = new System.Drawing.Size( 187, 44 );
			this.labelCurrentTime.TabIndex = 11;
			this.labelCurrentTime.Text = "     ";
			this.labelCurrentTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// buttonPauseCurrentTrack
			// 
			this.buttonPauseCurrentTrack.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.buttonPauseCurrentTrack.Location = new System.Drawing.Point( 61, 333 );
			this.buttonPauseCurrentTrack.Name = "buttonPauseCurrentTrack";
			this.buttonPauseCurrentTrack.Size = new System.Drawing.Size( 47, 27 );
			this.buttonPauseCurrentTrack.TabIndex = 2;
			this.buttonPauseCurrentTrack.Text = "Пауза";
			this.buttonPauseCurrentTrack.UseVisualStyleBackColor = true;
			this.buttonPauseCurrentTrack.Click += new System.EventHandler( this.buttonPauseCurrentTrack_Click );
			// 
			// buttonRemoveTracks
			// 
			this.buttonRemoveTracks.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.buttonRemoveTracks.Location = new System.Drawing.Point( 88, 366 );
			this.buttonRemoveTracks.Name = "buttonRemoveTracks";
			this.buttonRemoveTracks.Size = new System.Drawing.Size( 73, 27 );
			this.buttonRemoveTracks.TabIndex = 5;
			this.buttonRemoveTracks.Text = "Удалить";
			this.buttonRemoveTracks.UseVisualStyleBackColor = true;
			this.buttonRemoveTracks.Click += new System.EventHandler( this.buttonRemoveTracks_Click );
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.groupBox1.Controls.Add( this.comboBoxListOfPrewMelody );
			this.groupBox1.Controls.Add( this.buttonEditListOfPrewMelody );
			this.groupBox1.Location = new System.Drawing.Point( 167, 337 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 171, 82 );
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Предвадительные мелодии";
			// 
			// comboBoxListOfPrewMelody
			// 
			this.comboBoxListOfPrewMelody.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxListOfPrewMelody.FormattingEnabled = true;
			this.comboBoxListOfPrewMelody.Location = new System.Drawing.Point( 6, 19 );
			this.comboBoxListOfPrewMelody.Name = "comboBoxListOfPrewMelody";
			this.comboBoxListOfPrewMelody.Size = new System.Drawing.Size( 159, 21 );
			this.comboBoxListOfPrewMelody.TabIndex = 5;
			this.comboBoxListOfPrewMelody.SelectionChangeCommitted += new System.EventHandler( this.comboBoxListOfPrewMelody_SelectionChangeCommitted );
			// 
			// buttonEditListOfPrewMelody
			// 
			this.buttonEditListOfPrewMelody.Location = new System.Drawing.Point( 6, 46 );
			this.buttonEditListOfPrewMelody.Name = "buttonEditListOfPrewMelody";
			this.buttonEditListOfPrewMelody.Size = new System.Drawing.Size( 159, 27 );
			this.buttonEditListOfPrewMelody.TabIndex = 4;
			this.buttonEditListOfPrewMelody.Text = "Редактировать список";
			this.buttonEditListOfPrewMelody.UseVisualStyleBackColor = true;
			this.buttonEditListOfPrewMelody.Click += new System.EventHandler( this.buttonEditListOfPrewMelody_Click );
			// 
			// buttonPlaySelectedTrack
			// 
			this.buttonPlaySelectedTrack.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.buttonPlaySelectedTrack.Location = new System.Drawing.Point( 8, 333 );
			this.buttonPlaySelectedTrack.Name = "buttonPlaySelectedTrack";
			this.buttonPlaySelectedTrack.Size = new System.Drawing.Size( 47, 27 );
			this.buttonPlaySelectedTrack.TabIndex = 0;
			this.buttonPlaySelectedTrack.Text = "Старт";
			this.buttonPlaySelectedTrack.UseVisualStyleBackColor = true;
			this.buttonPlaySelectedTrack.Click += new System.EventHandler( this.buttonPlaySelectedTrack_Click );
			// 
			// buttonAddTracks
			// 
			this.buttonAddTracks.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.buttonAddTracks.Location = new System.Drawing.Point( 8, 366 );
			this.buttonAddTracks.Name = "buttonAddTracks";
			this.buttonAddTracks.Size = new System.Drawing.Size( 73, 27 );
			this.buttonAddTracks.TabIndex = 1;
			this.buttonAddTracks.Text = "Добавить";
			this.buttonAddTracks.UseVisualStyleBackColor = true;
			this.buttonAddTracks.Click += new System.EventHandler( this.buttonAddTracks_Click );
			// 
			// buttonStopCurrentTrack
			// 
			this.buttonStopCurrentTrack.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.buttonStopCurrentTrack.Location = new System.Drawing.Point( 114, 333 );
			this.buttonStopCurrentTrack.Name = "buttonStopCurrentTrack";
			this.buttonStopCurrentTrack.Size = new System.Drawing.Size( 47, 27 );
			this.buttonStopCurrentTrack.TabIndex = 3;
			this.buttonStopCurrentTrack.Text = "Стоп";
			this.buttonStopCurrentTrack.UseVisualStyleBackColor = true;
			this.buttonStopCurrentTrack.Click += new System.EventHandler( this.buttonStopCurrentTrack_Click );
			// 
			// trackBarVolume
			// 
			this.trackBarVolume.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.trackBarVolume.Location = new System.Drawing.Point( 34, 399 );
			this.trackBarVolume.Maximum = 100;
			this.trackBarVolume.Name = "trackBarVolume";
			this.trackBarVolume.Size = new System.Drawing.Size( 127, 42 );
			this.trackBarVolume.TabIndex = 8;
			this.trackBarVolume.TickFrequency = 10;
			this.trackBarVolume.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarVolume.Scroll += new System.EventHandler( this.trackBarVolume_Scroll );
			// 
			// contextMenuStripDataGridView
			// 
			this.contextMenuStripDataGridView.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCut,
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemPaste,
            this.toolStripMenuItemDelete,
            this.toolStripSeparator,
            this.toolStripMenuItemSelectAll,
            this.toolStripSeparator1,
            this.toolStripMenuItemRecalculateSelected} );
			this.contextMenuStripDataGridView.Name = "contextMenuStripDataGridView";
			this.contextMenuStripDataGridView.Size = new System.Drawing.Size( 198, 148 );
			this.contextMenuStripDataGridView.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler( this.contextMenuStripDataGridView_ItemClicked );
			// 
			// toolStripMenuItemCut
			// 
			this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
			this.toolStripMenuItemCut.Size = new System.Drawing.Size( 197, 22 );
			this.toolStripMenuItemCut.Text = "Вырезать";
			// 
			// toolStripMenuItemCopy
			// 
			this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
			this.toolStripMenuItemCopy.Size = new System.Drawing.Size( 197, 22 );
			this.toolStripMenuItemCopy.Text = "Копировать";
			// 
			// toolStripMenuItemPaste
			// 
			this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
			this.toolStripMenuItemPaste.Size = new System.Drawing.Size( 197, 22 );
			this.toolStripMenuItemPaste.Text = "Вставить";
			// 
			// toolStripMenuItemDelete
			// 
			this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
			this.toolStripMenuItemDelete.Size = new System.Drawing.Size( 197, 22 );
			this.toolStripMenuItemDelete.Text = "Удалить";
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = "toolStripSeparator";
			this.toolStripSeparator.Size = new System.Drawing.Size( 194, 6 );
			// 
			// toolStripMenuItemSelectAll
			// 
			this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
			this.toolStripMenuItemSelectAll.Size = new System.Drawing.Size( 197, 22 );
			this.toolStripMenuItemSelectAll.Text = "Выделить все";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size( 194, 6 );
			// 
			// toolStripMenuItemRecalculateSelected
			// 
			this.toolStripMenuItemRecalculateSelected.Name = "toolStripMenuItemRecalculateSelected";
			this.toolStripMenuItemRecalculateSelected.Size = new System.Drawing.Size( 197, 22 );
			this.toolStripMenuItemRecalculateSelected.Text = "Исправить выделенное";
			// 
			// richTextBoxWarnings
			// 
			this.richTextBoxWarnings.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.richTextBoxWarnings.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular,
			System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			this.richTextBoxWarnings.Location = new System.Drawing.Point( 344, 333 );
			this.richTextBoxWarnings.Name = "richTextBoxWarnings";
			this.richTextBoxWarnings.ReadOnly = true;
			this.richTextBoxWarnings.Size = new System.Drawing.Size( 241, 122 );
			this.richTextBoxWarnings.TabIndex = 0;
			this.richTextBoxWarnings.Text = "";
			// 
			// Wednesday
			// 
			this.Wednesday.Location = new System.Drawing.Point( 4, 22 );
			this.Wednesday.Name = "Wednesday";
			this.Wednesday.Size = new System.Drawing.Size( 784, 458 );
			this.Wednesday.TabIndex = 2;
			this.Wednesday.Text = "Среда       ";
			this.Wednesday.UseVisualStyleBackColor = true;
			// 
			// Thursday
			// 
			this.Thursday.Location = new System.Drawing.Point( 4, 22 );
			this.Thursday.Name = "Thursday";
			this.Thursday.Size = new System.Drawing.Size( 784, 458 );
			this.Thursday.TabIndex = 3;
			this.Thursday.Text = "Четверг     ";
			this.Thursday.UseVisualStyleBackColor = true;
			// 
			// Friday
			// 
			this.Friday.Location = new System.Drawing.Point( 4, 22 );
			this.Friday.Name = "Friday";
			this.Friday.Size = new System.Drawing.Size( 784, 458 );
			this.Friday.TabIndex = 4;
			this.Friday.Text = "Пятница     ";
			this.Friday.UseVisualStyleBackColor = true;
			// 
			// Saturday
			// 
			this.Saturday.Location = new System.Drawing.Point( 4, 22 );
			this.Saturday.Name = "Saturday";
			this.Saturday.Size = new System.Drawing.Size( 784, 458 );
			this.Saturday.TabIndex = 5;
			this.Saturday.Text = "Суббота     ";
			this.Saturday.UseVisualStyleBackColor = true;
			// 
			// Sunday
			// 
			this.Sunday.Location = new System.Drawing.Point( 4, 22 );
			this.Sunday.Name = "Sunday";
			this.Sunday.Size = new System.Drawing.Size( 784, 458 );
			this.Sunday.TabIndex = 6;
			this.Sunday.Text = "Воскресенье ";
			this.Sunday.UseVisualStyleBackColor = true;
			// 
			// checkBoxDisableSheduller
			// 
			this.checkBoxDisableSheduller.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.checkBoxDisableSheduller.AutoSize = true;
			this.checkBoxDisableSheduller.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.checkBoxDisableSheduller.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold,
			System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			this.checkBoxDisableSheduller.Location = new System.Drawing.Point( 574, 494 );
			this.checkBoxDisableSheduller.Name = "checkBoxDisableSheduller";
			this.checkBoxDisableSheduller.Size = new System.Drawing.Size( 218, 20 );
			this.checkBoxDisableSheduller.TabIndex = 7;
			this.checkBoxDisableSheduller.Text = "Остановить планировщик";
			this.checkBoxDisableSheduller.UseVisualStyleBackColor = true;
			this.checkBoxDisableSheduller.CheckedChanged += new System.EventHandler( this.checkBoxDisableSheduller_CheckedChanged );
			// 
			// notifyIcon_TrayIcon
			// 
			this.notifyIcon_TrayIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.notifyIcon_TrayIcon.Visible = true;
			this.notifyIcon_TrayIcon.DoubleClick += new System.EventHandler( this.notifyIcon_TrayIcon_DoubleClick );
			// 
			// buttonAlarm
			// 
			this.buttonAlarm.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.buttonAlarm.Location = new System.Drawing.Point( 13, 490 );
			this.buttonAlarm.Name = "buttonAlarm";
			this.buttonAlarm.Size = new System.Drawing.Size( 81, 46 );
			this.buttonAlarm.TabIndex = 15;
			this.buttonAlarm.Text = "Авария";
			this.buttonAlarm.UseVisualStyleBackColor = true;
			this.buttonAlarm.Click += new System.EventHandler( this.buttonAlarm_Click );
			// 
			// buttonTranOn
			// 
			this.buttonTranOn.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.buttonTranOn.Location = new System.Drawing.Point( 280, 490 );
			this.buttonTranOn.Name = "buttonTranOn";
			this.buttonTranOn.Size = new System.Drawing.Size( 81, 46 );
			this.buttonTranOn.TabIndex = 16;
			this.buttonTranOn.Text = "Трансляция";
			this.buttonTranOn.UseVisualStyleBackColor = true;
			this.buttonTranOn.Click += new System.EventHandler( this.buttonTranOn_Click );
			// 
			// buttonExit
			// 
			this.buttonExit.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.buttonExit.Location = new System.Drawing.Point( 574, 514 );
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size( 214, 22 );
			this.buttonExit.TabIndex = 17;
			this.buttonExit.Text = "Свернуть в системный трей";
			this.buttonExit.UseVisualStyleBackColor = true;
			this.buttonExit.Click += new System.EventHandler( this.buttonExit_Click );
			// 
			// buttonSettings
			// 
			this.buttonSettings.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.buttonSettings.Location = new System.Drawing.Point( 494, 490 );
			this.buttonSettings.Name = "buttonSettings";
			this.buttonSettings.Size = new System.Drawing.Size( 74, 46 );
			this.buttonSettings.TabIndex = 18;
			this.buttonSettings.Text = "Настройки";
			this.buttonSettings.UseVisualStyleBackColor = true;
			this.buttonSettings.Click += new System.EventHandler( this.buttonSettings_Click );
			// 
			// trackBarMicLevel
			// 
			this.trackBarMicLevel.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.trackBarMicLevel.LargeChange = 10000;
			this.trackBarMicLevel.Location = new System.Drawing.Point( 146, 494 );
			this.trackBarMicLevel.Maximum = 65535;
			this.trackBarMicLevel.Name = "trackBarMicLevel";
			this.trackBarMicLevel.Size = new System.Drawing.Size( 128, 42 );
			this.trackBarMicLevel.SmallChange = 6553;
			this.trackBarMicLevel.TabIndex = 20;
			this.trackBarMicLevel.TickFrequency = 6553;
			this.trackBarMicLevel.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarMicLevel.Value = 1;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) ) );
			this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pictureBox1.Image = global::Week_Scheduler.Properties.Resources.mic;
			this.pictureBox1.Location = new System.Drawing.Point( 121, 504 );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size( 19, 20 );
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 21;
			this.pictureBox1.TabStop = false;
			// 
			// dataGridViewSchedule
			// 
			this.dataGridViewSchedule.AllowDrop = true;
			this.dataGridViewSchedule.AllowUserToAddRows = false;
			this.dataGridViewSchedule.AllowUserToDeleteRows = false;
			this.dataGridViewSchedule.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
			dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.RoyalBlue;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
			this.dataGridViewSchedule.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewSchedule.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.dataGridViewSchedule.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridViewSchedule.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewSchedule.ContextMenuStrip = this.contextMenuStripDataGridView;
			this.dataGridViewSchedule.Location = new System.Drawing.Point( 6, 6 );
			this.dataGridViewSchedule.Name = "dataGridViewSchedule";
			this.dataGridViewSchedule.Size = new System.Drawing.Size( 770, 321 );
			this.dataGridViewSchedule.TabIndex = 0;
			this.dataGridViewSchedule.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler( this.dataGridViewSchedule_ColumnHeaderMouseClick );
			this.dataGridViewSchedule.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler( this.dataGridViewSchedule_RowEnter );
			this.dataGridViewSchedule.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler( this.dataGridView_RowPrePaint );
			this.dataGridViewSchedule.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler( this.dataGridView_CellPainting );
			this.dataGridViewSchedule.CurrentCellChanged += new System.EventHandler( this.dataGridViewSchedule_CurrentCellChanged );
			this.dataGridViewSchedule.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler( this.dataGridViewSchedule_DataError );
			this.dataGridViewSchedule.KeyUp += new System.Windows.Forms.KeyEventHandler( this.dataGridView_KeyUp );
			this.dataGridViewSchedule.DragDrop += new System.Windows.Forms.DragEventHandler( this.dataGridView_DragDrop );
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size( 792, 548 );
			this.Controls.Add( this.pictureBox1 );
			this.Controls.Add( this.trackBarMicLevel );
			this.Controls.Add( this.buttonTranOn );
			this.Controls.Add( this.tabControlWeekDays );
			this.Controls.Add( this.buttonSettings );
			this.Controls.Add( this.checkBoxDisableSheduller );
			this.Controls.Add( this.buttonExit );
			this.Controls.Add( this.buttonAlarm );
			this.MinimumSize = new System.Drawing.Size( 800, 575 );
			this.Name = "MainForm";
			this.Text = "Недельный Планировщик";
			this.Load += new System.EventHandler( this.MainForm_Load );
			this.tabControlWeekDays.ResumeLayout( false );
			this.Monday.ResumeLayout( false );
			this.Monday.PerformLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBoxVolume ) ).EndInit();
			this.groupBox1.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.trackBarVolume ) ).EndInit();
			this.contextMenuStripDataGridView.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.trackBarMicLevel ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.pictureBox1 ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize )( this.dataGridViewSchedule ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
			
		}

		private System.Windows.Forms.TabPage Tuesday;
		private System.Windows.Forms.TabControl tabControlWeekDays;
		private System.Windows.Forms.TabPage Wednesday;
		private System.Windows.Forms.TabPage Thursday;
		private System.Windows.Forms.TabPage Friday;
		private System.Windows.Forms.TabPage Saturday;
		private System.Windows.Forms.TabPage Sunday;
		private System.Windows.Forms.TabPage Monday;
		private System.Windows.Forms.CheckBox checkBoxEnableScheduleForDayOfWeek;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox comboBoxListOfPrewMelody;
		private System.Windows.Forms.Button buttonEditListOfPrewMelody;
		private DragDropAbleDataGridView dataGridViewSchedule;
		private System.Windows.Forms.TrackBar trackBarVolume;
		private System.Windows.Forms.CheckBox checkBoxDisableSheduller;
		private System.Windows.Forms.RichTextBox richTextBoxWarnings;
		private System.Windows.Forms.Button buttonRemoveTracks;
		private System.Windows.Forms.Button buttonPlaySelectedTrack;
		private System.Windows.Forms.Button buttonStopCurrentTrack;
		private System.Windows.Forms.Button buttonAddTracks;
		private System.Windows.Forms.Button buttonPauseCurrentTrack;
		private System.Windows.Forms.NotifyIcon notifyIcon_TrayIcon;
		private System.Windows.Forms.Label labelCurrentTime;
		private System.Windows.Forms.Label labelCurrentDayOfWeek;
		private System.Windows.Forms.Label labelCurrentDate;
		private System.Windows.Forms.PictureBox pictureBoxVolume;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
		public System.Windows.Forms.ContextMenuStrip contextMenuStripDataGridView;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.Button buttonSettings;
		private System.Windows.Forms.TrackBar trackBarMicLevel;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRecalculateSelected;
		public System.Windows.Forms.Button buttonTranOn;
		public System.Windows.Forms.Button buttonAlarm;
		#endregion


		#region Автоматически вызываемые бибилиотечные методы

		/****************************
				Основное окно
		****************************/
		#region Основное окно
		public bool closeMainForm {
			get {
				return _closeMainForm;
			}
			set {
				_closeMainForm = value;
				if( value ) {
					systemShutdown = true;
					Close();
				}
			}
		}

		/// <summary>
		/// Показать основное окно
		/// </summary>
		void ShowMainForm() {
			if( !Visible ) {
				Activate();
				Visible = true;
			}
			else {
				Activate();
			}

			if( WindowState == FormWindowState.Minimized ) {
				this.WindowState = FormWindowState.Normal;
			}

			if( !this.ShowInTaskbar ) {
				this.ShowInTaskbar = true;
			}
		}

		

		/// <summary>
		/// Конструктор
		/// </summary>
		public MainForm() {
			//Декларация иконок
			iconAppActive = Properties.Resources.AppActive;
			iconAppScheduleNoActive = Properties.Resources.AppScheduleNoActive;
			iconAppSchedulerDisable = Properties.Resources.AppSchedulerDisable;

			// Декларация изображений
			this.trackLockedImage = Properties.Resources.trackIsLocked;
			this.volumeImage = Properties.Resources.volume;

			InitializeComponent();
			dataGridViewEffectDelay = new System.Windows.Forms.Timer();
			dataGridViewEffectDelay.Interval = 200;
			dataGridViewEffectDelay.Tick += new EventHandler( dataGridViewEffectDelay_Tick );
			this.Icon = Properties.Resources.App;
			notifyIcon_TrayIcon.Icon = this.Icon;
			this.ShowInTaskbar = true;

			altCellStyle = dataGridViewSchedule.AlternatingRowsDefaultCellStyle;
			InitScheduleWatcher();
			InitDataService();
			InitTranslationDrive();
			
			ShowStatusNotifyIcon();

			// Создаем контекстное меню для трея
			notifyIcon_TrayIcon.ContextMenuStrip = new ContextMenuStrip();
			notifyIcon_TrayIcon.ContextMenuStrip.Items.Add( "Развернуть "+this.Text, null, this.notifyIcon_TrayIcon_DoubleClick );
			notifyIcon_TrayIcon.ContextMenuStrip.Items.Add( "Настройки " + this.Text, null, this.ShowSettingsForm );
			notifyIcon_TrayIcon.ContextMenuStrip.Items.Add( "Закрыть "+this.Text, null, this.ContextMenuStrip_CloseItemClicked );
			notifyIcon_TrayIcon.Text = this.Text;
			notifyIcon_TrayIcon.BalloonTipTitle = this.Text;

			// Обработчик изменения активности расписания для выбранного дня недели
			checkBoxEnableScheduleForDayOfWeek.CheckedChanged += new EventHandler( this.checkBoxEnableScheduleForDayOfWeek_CheckedChanged );

		}

		/// <summary>
		/// Выполняется при загрузке формы
		/// </summary>
		private void MainForm_Load( object sender, EventArgs e ) {
			dataGridViewSchedule.Columns["trackName"].Width = 215;
			dataGridViewSchedule.ClearSelection();

			// Расположение в списке автозагрузки
			String subKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\";
			RegistryKey key0 = Registry.LocalMachine.OpenSubKey( subKey, false);
			if (key0 == null)
			{
			 Registry.LocalMachine.CreateSubKey( subKey );
			 key0 = Registry.LocalMachine.OpenSubKey( subKey, false );
			}
			try
			{
				if ( key0.GetValue( this.Text ) != null )
				{
					this.BeginInvoke( new MethodInvoker( this.Hide ) );
				}
			}
			catch{ }
		}

		protected override void OnClosing( CancelEventArgs e ) {
			try {
				if( systemShutdown == true ) {
					e.Cancel = false;
				}
				else {
					e.Cancel = true;
					Visible = false;
				}
			}
			catch( Exception ex ) {
				MessageBox.Show( ex.Message + "\n\n" + ex.StackTrace +
				"\n\nApplication Exiting...", "Exception thrown" );
			}

			base.OnClosing( e );
		}

		protected override void OnClosed( EventArgs e ) {
			SaveSettings();
			DisposeCriticalDataObjects();
			DisposeCriticalTranslationObjects();

			// Отключение системного трея
			notifyIcon_TrayIcon.Visible = false;
			notifyIcon_TrayIcon.Icon.Dispose();
			notifyIcon_TrayIcon.Dispose();

			base.OnClosed( e );
		}

		protected override void WndProc( ref Message m ) {
			if( m.Msg == WM_QUERYENDSESSION ) {
				systemShutdown = true;
				closeMainForm = true;
			}
			else if( m.Msg == NativeMethods.RegisterWindowMessage( "WM_SHOWME" ) ) {
				ShowMainForm();
			}
			// воспроизведение закончено
			else if( m.Msg == 953 ) {
				PlayingComplete();
			}

			base.WndProc( ref m );
		}



		#endregion



		#region Формы

		private void tabControlWeekDays_DrawItem( object sender, DrawItemEventArgs e ) {
			TabControl tabControl = ( TabControl )sender;
			Graphics g = e.Graphics;
			Brush textBrush;

			Rectangle textRect = tabControl.GetTabRect( e.Index );

			if( e.State == DrawItemState.Selected ) {
				Brush backgroundBrush = new SolidBrush( SystemColors.Control );
				g.FillRectangle( backgroundBrush, e.Bounds );
			}

			Font tabFont;
			if( e.Index == GetCurrentDayOfWeek( ( int )DateTime.Now.DayOfWeek ) ) {
				tabFont = new Font( tabControl.Font, FontStyle.Bold );
			}
			else {
				tabFont = new Font( tabControl.Font, FontStyle.Regular );
			}

			if( !tracksNotes[e.Index].isActive ) {
				tabFont = new Font( tabControl.Font, FontStyle.Italic );
			}

			textBrush = new SolidBrush( SystemColors.ControlText );

			StringFormat drawFormat = new StringFormat();
			drawFormat.Alignment = StringAlignment.Center;
			drawFormat.LineAlignment = StringAlignment.Center;
			g.DrawString( tabControl.TabPages[e.Index].Text, tabFont, textBrush, textRect, drawFormat );
		}

		private void tabControlWeekDays_SelectedIndexChanged( object sender, EventArgs e ) {
			TabControl tabControl = ( TabControl )sender;
			if( tabControl != null ) {
				MoveControlsToSelectedTab( sender );
				FillDataGridView( tabControl.SelectedIndex );
				dataGridViewSchedule.Focus();
			}
		}

		private void MoveControlsToSelectedTab( object sender ) {

			TabControl tabControl = ( TabControl )sender;
			if( tabControl.SelectedTab.Controls.Count == 0 ) {
				tabControl.SelectedTab.Controls.Add( dataGridViewSchedule );
				tabControl.SelectedTab.Controls.Add( this.checkBoxEnableScheduleForDayOfWeek );
				tabControl.SelectedTab.Controls.Add( this.richTextBoxWarnings );
				tabControl.SelectedTab.Controls.Add( this.buttonPauseCurrentTrack );
				tabControl.SelectedTab.Controls.Add( this.buttonRemoveTracks );
				tabControl.SelectedTab.Controls.Add( this.groupBox1 );
				tabControl.SelectedTab.Controls.Add( this.buttonPlaySelectedTrack );
				tabControl.SelectedTab.Controls.Add( this.buttonAddTracks );
				tabControl.SelectedTab.Controls.Add( this.buttonStopCurrentTrack );
				tabControl.SelectedTab.Controls.Add( this.trackBarVolume );
				tabControl.SelectedTab.Controls.Add( this.labelCurrentTime );
				tabControl.SelectedTab.Controls.Add( this.labelCurrentDate );
				tabControl.SelectedTab.Controls.Add( this.labelCurrentDayOfWeek );
				tabControl.SelectedTab.Controls.Add( this.pictureBoxVolume );
			}
		}

		private void trackBarVolume_Scroll( object sender, EventArgs e ) {
			TrackBar trackBar = ( TrackBar )sender;
			if( prevVolumeValue != trackBar.Value ) {
				ChangeVolumeForSelestedTrack( trackBar.Value * 100 / trackBar.Maximum );
				prevVolumeValue = trackBar.Value;
			}
		}

		private void comboBoxListOfPrewMelody_SelectionChangeCommitted( object sender, EventArgs e ) {
			ComboBox comboBox = ( ComboBox )sender;
			int index = comboBox.SelectedIndex;
			SetPrewMelodyForSelectedNote( index );
		}

		private void checkBoxEnableScheduleForDayOfWeek_CheckedChanged( object sender, EventArgs e ) {
			CheckBox checkBox = ( CheckBox )sender;
			ChangeActivityStateForDayOfWeek( checkBox.Checked );
			tabControlWeekDays.Invalidate();
			ShowStatusNotifyIcon();
		}

		private void checkBoxDisableSheduller_CheckedChanged( object sender, EventArgs e ) {
			CheckBox checkBoxDisableScheduler = ( CheckBox )sender;
			if( checkBoxDisableScheduler.Checked && mainFormStarted ) {
				DialogResult result = MessageBox.Show( "Выбрано отключение планировщика.\nВозможно в данный момент идет воспроизведение" +
				".Остановить воспроизведение?", "Вопрос", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
				if( result == DialogResult.Yes ) {
					StopTrack();
				}
			}
			mainFormStarted = true;
			ShowStatusNotifyIcon();
		}



		//-----раскраска строки(код вызывается только в обработчике RowPrePaint)
		Color prevBackColor {
			get { return prevBackColor_; }
			set {
				if( (value != Color.LightSalmon) && (value != Color.Red) && (value != Color.Yellow) )
						prevBackColor_ = value;
			}
		}


		public void dataGridView_RowPrePaint( object sender, DataGridViewRowPrePaintEventArgs e ) {
			DataGridView dataGridView = ( DataGridView )sender;
			SortableBindingList<TrackScheduleNote> dataGridViewSource = ( SortableBindingList<TrackScheduleNote> )dataGridView.DataSource;
			if( e.RowIndex >= 0 && e.RowIndex < dataGridViewSource.Count ) {
				// отмечаем строку, которая проигрывается
				if( dataGridViewSource[e.RowIndex].trackIsPlaying ) {
					prevBackColor = dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor;
					dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = System.Drawing.Color.LightSalmon;
					dataGridView.Rows[e.RowIndex].DefaultCellStyle.Font = new Font( dataGridView.Font, FontStyle.Bold );
				}
				// отмечаем строку, которая отсутствует на диске
				else if( !dataGridViewSource[e.RowIndex].trackIsExist ) {
					prevBackColor = dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor;
					dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
				}
				// отмечаем строку, которая имеет конфликт
				else if( dataGridViewSource[e.RowIndex].trackIsConflicted ) {
					prevBackColor = dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor;
					dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = System.Drawing.Color.Yellow;
				}
				// Возвращение отрисовки строки в прежнее состояние, только при условии, что не найдено файла, не проигрывтся и нет конфликтов
				else {
					dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = prevBackColor;
					dataGridView.Rows[e.RowIndex].DefaultCellStyle.Font = dataGridView.Font;
				}
			}
		}

		//-----раскраска ячейки

		public void dataGridView_CellPainting( object sender, DataGridViewCellPaintingEventArgs e ) {
			DataGridView dataGridView = ( DataGridView )sender;

			// Раскрашивание ячеек заголовка
			if( e.RowIndex < 0 && e.ColumnIndex >= 0 ) {
				// Колонка зафиксированности
				if( dataGridView.Columns[e.ColumnIndex].DataPropertyName == "trackIsLocked" ) {
					e.PaintBackground( e.ClipBounds, false );
					Point pt = e.CellBounds.Location;
					int ofs_x = ( e.CellBounds.Width - this.trackLockedImage.Width ) / 2;
					pt.X += ofs_x;
					pt.Y += 1;
					e.Graphics.DrawImage( trackLockedImage, pt );
					e.Handled = true;
				}
				// Колонка громкости
				if( dataGridView.Columns[e.ColumnIndex].DataPropertyName == "volume" ) {
					e.PaintBackground( e.ClipBounds, false );
					Point pt = e.CellBounds.Location;
					int ofs_x = ( e.CellBounds.Width - this.volumeImage.Width ) / 2;
					pt.X += ofs_x;
					pt.Y += 1;
					e.Graphics.DrawImage( volumeImage, pt );
					e.Handled = true;
				}
			}
		}

		//-----клавиши

		public void dataGridView_KeyUp( object sender, KeyEventArgs e ) {
			DataGridView dataGridView = ( DataGridView )sender;

			if( e.KeyData == Keys.Delete ) {
				RemoveTracks( dataGridView );
			}
			else if( e.Control && e.KeyCode == Keys.C ) {
				CopySelectedTracks( false, dataGridView );
				return;
			}
			else if( e.Control && e.KeyCode == Keys.X ) {
				CopySelectedTracks( true, dataGridView );
				return;
			}
			else if( e.Control && e.KeyCode == Keys.V ) {
				PasteSelectedTracks( dataGridView );
				return;
			}
		}

		//-----перетаскивание

		public void dataGridView_DragDrop( object sender, DragEventArgs e ) {
			DataGridView dataGridView = ( DataGridView )sender;

			// если на строку
			if( e.Data.GetDataPresent( DataFormats.FileDrop, false ) == true ) {
				Point pt = dataGridView.PointToClient( new Point( e.X, e.Y ) );
				int CurrentTrackIndex = dataGridView.HitTest( pt.X, pt.Y ).RowIndex;
				if( CurrentTrackIndex >= dataGridView.Rows.Count || CurrentTrackIndex == Int32.MaxValue || CurrentTrackIndex < 0 )
					CurrentTrackIndex = dataGridView.Rows.Count;

				dataGridView.EndEdit();
				string[] filesPath = ( string[] )e.Data.GetData( DataFormats.FileDrop );
				AddTracksFiles( CurrentTrackIndex, filesPath, dataGridView );
				if( CurrentTrackIndex < dataGridView.Rows.Count ) {
					dataGridView.CurrentCell = dataGridView[0, CurrentTrackIndex];
				}
			}
			// если на сортировку или сортировка + на строку
			else if( !tracksNotes[currentSelectedDayOfWeek].isLocked ) {
				RecalculateStartTimeForSelectedTracks( dataGridView );
			}
		}

		private void dataGridViewSchedule_CurrentCellChanged( object sender, EventArgs e ) {
			if( dataGridViewSchedule.CurrentCell != null ) {
				if( dataGridViewSchedule.Columns[dataGridViewSchedule.CurrentCell.ColumnIndex].DataPropertyName == "startTimeOfTrack" ) {
					ShowErrorsAndWarnings( ErrAndWarn.startTimeCollision );
				}
			}
		}

		private void dataGridViewSchedule_RowEnter( object sender, DataGridViewCellEventArgs e ) {
			TrackScheduleNote trackNote = GetTrackNote( e.RowIndex );
			if( trackNote != null ) {
				trackBarVolume.Value = trackNote.volume * trackBarVolume.Maximum / 100;
				prevVolumeValue = trackBarVolume.Value;
				string pm = trackNote.prewMelodyName;
				if( pm != null && pm != "" ) {
					if( comboBoxListOfPrewMelody.Items.Contains( pm ) ) {
						comboBoxListOfPrewMelody.Text = pm;
					}
					else {
						comboBoxListOfPrewMelody.SelectedIndex = -1;
					}
				}
				else {
					comboBoxListOfPrewMelody.SelectedIndex = 0;
				}
			}
		}

		private void dataGridViewSchedule_DataError( object sender, DataGridViewDataErrorEventArgs e ) {
			if( e.RowIndex < 0 || e.ColumnIndex < 0 ) {
				return;
			}

			DataGridView currDataGridView = ( DataGridView )sender;
			if( currDataGridView.Columns[e.ColumnIndex].DataPropertyName == "startTimeOfTrack" ) {
				MessageBox.Show( "Задано пустое или недопустимое значение", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
				currDataGridView.CancelEdit();
			}
		}

		private void dataGridViewSchedule_ColumnHeaderMouseClick( object sender, DataGridViewCellMouseEventArgs e ) {
			DataGridView dataGridView = ( DataGridView )sender;
			if( e.Button == MouseButtons.Left && dataGridView.Columns[e.ColumnIndex].DataPropertyName == "trackIsLocked" ) {
				if( tracksNotes[currentSelectedDayOfWeek].isLocked == false ) {
					tracksNotes[currentSelectedDayOfWeek].isLocked = true;
					dataGridView.AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle();
					dataGridView.Columns[e.ColumnIndex].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
				}
				else {
					tracksNotes[currentSelectedDayOfWeek].isLocked = false;
					dataGridView.Columns[e.ColumnIndex].DefaultCellStyle.BackColor = dataGridView.DefaultCellStyle.BackColor;
					dataGridView.AlternatingRowsDefaultCellStyle = altCellStyle;
				}
			}
		}

		private void ShowLockStateForDataGridViewSchedule() {
			if( tracksNotes[currentSelectedDayOfWeek].isLocked == false ) {
				dataGridViewSchedule.Columns["trackIsLocked"].DefaultCellStyle.BackColor = dataGridViewSchedule.DefaultCellStyle.BackColor;
				dataGridViewSchedule.AlternatingRowsDefaultCellStyle = altCellStyle;
			}
			else {
				dataGridViewSchedule.AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle();
				dataGridViewSchedule.Columns["trackIsLocked"].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
			}
		}

		private void buttonAddTracks_Click( object sender, EventArgs e ) {
			if( currentSelectedDayOfWeek >= tracksNotes.Count ) {
				return;
			}

			AddTracks( dataGridViewSchedule );
		}

		private void buttonRemoveTracks_Click( object sender, EventArgs e ) {
			RemoveTracks( dataGridViewSchedule );
		}

		private void buttonPlaySelectedTrack_Click( object sender, EventArgs e ) {
			PlaySelectedTrack();
		}

		private void buttonPauseCurrentTrack_Click( object sender, EventArgs e ) {
			PauseTrack();
		}

		private void buttonStopCurrentTrack_Click( object sender, EventArgs e ) {
			StopTrack();
		}

		private void buttonEditListOfPrewMelody_Click( object sender, EventArgs e ) {

			if( prewMelodyForm == null ) {
				prewMelodyForm = new PrewMelodyForm( prewMelodies, this );
				try {
					prewMelodyForm.ShowDialog();
					UpdatePrewMelodiesControl();
				}
				finally {
					prewMelodyForm.Dispose();
					prewMelodyForm = null;
				}
				foreach( TrackScheduleNote prew in prewMelodies ) {
					foreach( ScheduleForDayOfWeek stn in tracksNotes ) {
						foreach( TrackScheduleNote track in stn.tracksNotesForDayOfWeek ) {
							if( track.prewMelodyPath == prew.trackPath ) {
								track.prewMelodyVolume = prew.volume;
								track.durationOfPrewMelody = prew.durationOfTrack;
							}
						}
					}
				}
				ShowErrorsAndWarnings( ErrAndWarn.all );
			}
		}

		private void ShowSettingsForm( object sender, EventArgs e ) {
			if( isOpened == false ) {
				isOpened = true;
				settingsForm = new SettingsForm( this );
				settingsForm.FormClosed += new FormClosedEventHandler(settingsForm_FormClosed);
				try {
					// после неверного пароля или отмены форма уже закрыта; под Mono ShowDialog
					// закрытой формы оставляет главное окно заблокированным
					if( !settingsForm.IsDisposed ) {
						settingsForm.ShowDialog();
					}
					ShowErrorsAndWarnings( ErrAndWarn.all );
				}
				catch { }
				isOpened = false;
			}
		}

		private void settingsForm_FormClosed(object sender, FormClosedEventArgs e) {
			isOpened = false;
		}

		#endregion


		#region Системный трей


		private void notifyIcon_TrayIcon_DoubleClick( object sender, EventArgs e ) {
			ShowMainForm();
		}
		
		private void ContextMenuStrip_CloseItemClicked( object sender, EventArgs e ) 
		{ 
			closeMainForm = true;
		}
		
		// Изменение иконки в зависимости от состояния
		private void ShowStatusNotifyIcon() {
			if( keyProtection.keyExist == false ) {
				notifyIcon_TrayIcon.Icon = this.Icon;
			}
			else if( checkBoxDisableSheduller.Checked ) {
				notifyIcon_TrayIcon.Icon = iconAppSchedulerDisable;
			}
			else if( !tracksNotes[GetCurrentDayOfWeek( ( int )DateTime.Now.DayOfWeek )].isActive ) {
				notifyIcon_TrayIcon.Icon = iconAppScheduleNoActive;
			}
			else {
				notifyIcon_TrayIcon.Icon = iconAppActive;
			}
		}

		#endregion


		#region Вызов контекстного меню датаГрид

		
		public void ShowExeption( string exept ) {
			if( exept == "Input string was not in a correct format." ) {
				MessageBox.Show( "Неверный формат ввода", "Ошибка",
				MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			else if( exept == "Value was either too large or too small for an unsigned byte." ) {
				MessageBox.Show( "Превышено максимальное значение", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			else {
				MessageBox.Show( exept, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		public void contextMenuStripDataGridView_ItemClicked( object sender, ToolStripItemClickedEventArgs e ) {
			ContextMenuStrip caller = ( ContextMenuStrip )sender;
			if( e.ClickedItem == caller.Items["toolStripMenuItemCut"] || e.ClickedItem == caller.Items["toolStripMenuItemCopy"] ) {
				bool IsWillRemove = false;
				if( e.ClickedItem == caller.Items["toolStripMenuItemCut"] ) {
					IsWillRemove = true;
				}
				CopySelectedTracks( IsWillRemove, dataGridViewSchedule );
			}
			else if( e.ClickedItem == caller.Items["toolStripMenuItemPaste"] ) {
				PasteSelectedTracks( dataGridViewSchedule );
			}
			else if( e.ClickedItem == caller.Items["toolStripMenuItemDelete"] ) {
				RemoveTracks( dataGridViewSchedule );
			}
			else if( e.ClickedItem == caller.Items["toolStripMenuItemSelectAll"] ) {
				SelectAllTracks( dataGridViewSchedule );
			}
			else if( e.ClickedItem == caller.Items["toolStripMenuItemRecalculateSelected"] ) {
				RecalculateStartTimeForSelectedTracks( dataGridViewSchedule );
				return;
			}
		}

		public void CopySelectedTracks( bool copyWithRemoving, DataGridView dataGridView ) {
			dataGridBuffer.Clear();
			resourceData = ( SortableBindingList<TrackScheduleNote> )dataGridView.DataSource;

			if( dataGridView.SelectedRows.Count > 0 ) {
				foreach( DataGridViewRow row in dataGridView.SelectedRows ) {
					dataGridBuffer.Add( resourceData[row.Index] );
				}
				deleteFromResourceDataPastedItems = copyWithRemoving;
				dataGridViewEffected = dataGridView;
			}
		}

		public void SelectAllTracks( DataGridView dataGridView ) {
			foreach( DataGridViewRow row in dataGridView.Rows ) {
				row.Selected = true;
			}
		}

		public void PasteSelectedTracks( DataGridView dataGridView ) {
			if( dataGridBuffer.Count > 0 ) {
				SortableBindingList<TrackScheduleNote> dataGridViewSource = ( SortableBindingList<TrackScheduleNote> )dataGridView.DataSource;
				int CurrentIndex = 0;
				if( dataGridView.CurrentRow != null ) {
					CurrentIndex = dataGridView.CurrentRow.Index;
				}

				foreach( TrackScheduleNote bufferedNote in dataGridBuffer ) {
					// время старта получает копия, исходный трек не меняется
					TrackScheduleNote note = ( TrackScheduleNote )bufferedNote.Clone();
					if( dataGridViewSource.Count == 0 || CurrentIndex == 0 ) {
						note.startTimeOfTrack = DateTime.MinValue;
					}
					else {
						note.startTimeOfTrack = dataGridViewSource[CurrentIndex - 1].startTimeOfTrack.Add( TimeSpan.FromTicks( dataGridViewSource[CurrentIndex - 1].totalDurationOfTrack.Ticks + TimeSpan.TicksPerSecond ) );
					}
					dataGridViewSource.Insert( CurrentIndex, note );
					CurrentIndex++;
				}

				if( deleteFromResourceDataPastedItems == true ) {
					// удаление из источника перетаскиваемых элементов
					foreach( TrackScheduleNote note in dataGridBuffer ) {
						resourceData.Remove( note );
					}
					dataGridBuffer.Clear();
				}
				deleteFromResourceDataPastedItems = false;
				dataGridViewEffected = dataGridView;
			}
		}

		DataGridView dataGridViewEffected {
			get { return dataGridViewEffected_; }
			set {
				if( value != null ) {
					dataGridViewEffected_ = value;
					dataGridViewColor = dataGridViewEffected_.GridColor;
					dataGridViewEffected_.GridColor = Color.Black;
					dataGridViewEffected_.BorderStyle = BorderStyle.None;
					dataGridViewEffectDelay.Start();
				}
			}
		}

		private void dataGridViewEffectDelay_Tick( object sender, EventArgs e ) {
			Timer caller = ( Timer )sender;
			caller.Stop();
			if( dataGridViewEffected != null ) {
				dataGridViewEffected_.GridColor = dataGridViewColor;
				dataGridViewEffected_.BorderStyle = BorderStyle.FixedSingle;
			}
		}
		#endregion


		private void buttonExit_Click( object sender, EventArgs e ) {
			this.Visible = false;
		}

		private void buttonSettings_Click( object sender, EventArgs e ) {
			ShowSettingsForm( sender, e );
		}

		#endregion


		#region Модуль данных

		private void InitScheduleWatcher() {
			scheduleWatcher = new System.Windows.Forms.Timer();
			scheduleWatcher.Interval = 50;
			scheduleWatcher.Tick += scheduleWatcher_Tick;
			scheduleWatcher.Start();

			keyProtection = new KeyProtection( this.Handle );
			currentSecond = 0;
			currentDayOfWeek = 0;
		}

		private void scheduleWatcher_Tick( object sender, EventArgs e ) {
			currentDateTime = DateTime.Now;

			if( currentSecond != currentDateTime.Second ) {
				currentSecond = currentDateTime.Second;
				labelCurrentTime.Text = string.Format( "{0:T}", currentDateTime );
				labelCurrentDate.Text = string.Format( "{0:d}", currentDateTime );
				labelCurrentDayOfWeek.Text = rusDayOfWeeks[GetCurrentDayOfWeek( ( int )currentDateTime.DayOfWeek )];
				bool flagIsKey = true;

				if( !keyProtection.keyExist ) {//если ключа нет
					flagIsKey = false;
				}


				if( lastKeyExist != keyProtection.keyExist ) {//если состояние ключа изменилось
					lastKeyExist = keyProtection.keyExist;
					ShowStatusNotifyIcon();
					if( !keyProtection.keyExist ) {//если ключ удалили
						MessageBox.Show( "Отсутсвует ключ защиты ПО. Планировщик остановлен",
						    "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					}
				}

				if( !flagIsKey ) {//если нет ключа
					return;
				}

				if( checkBoxDisableSheduller.Checked ) {
					return;
				}

				currentDayOfWeek = GetCurrentDayOfWeek( ( int )currentDateTime.DayOfWeek );
				if( !GetListForDayOfWeekIsActive( currentDayOfWeek ) ) {
					return;
				}

				SortableBindingList<TrackScheduleNote> dailyScheduleNotes = GetListForDayOfWeek( currentDayOfWeek );
				foreach( TrackScheduleNote note in dailyScheduleNotes ) {
					if( note.trackIsActive ) {
						if( note.startTimeOfTrack.Hour == currentDateTime.Hour ) {
							if( note.startTimeOfTrack.Minute == currentDateTime.Minute ) {
								if( note.startTimeOfTrack.Second == currentDateTime.Second ) {
									PlayTrack( note, dataGridViewSchedule );
									break;
								}
							}
						}
					}
				}
			}
		}

		private void InitDataService() {
			tracksNotes = new List<ScheduleForDayOfWeek>();
			prewMelodies = new SortableBindingList<TrackScheduleNote>();
			playerTrack = new Player();
			audioFilePropertier = new Player();
			currTrack = new TrackScheduleNote();

			for( int i = 0; i < tabControlWeekDays.TabCount; i++ ) {
				ScheduleForDayOfWeek stn = new ScheduleForDayOfWeek();
				tracksNotes.Add( stn );
			}

			dataGridViewSchedule.DataSource = null;
			dataGridViewSchedule.AutoGenerateColumns = false;
			dataGridViewSchedule.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

			int CurrentColIndex = dataGridViewSchedule.Columns.Add( new DataGridViewCheckBoxColumn() );
			dataGridViewSchedule.Columns[CurrentColIndex].Name = "trackIsLocked";
			dataGridViewSchedule.Columns[CurrentColIndex].HeaderText = "";
			dataGridViewSchedule.Columns[CurrentColIndex].DataPropertyName = "trackIsLocked";
			dataGridViewSchedule.Columns[CurrentColIndex].Width = 20;
			dataGridViewSchedule.Columns[CurrentColIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dataGridViewSchedule.Columns[CurrentColIndex].Resizable = DataGridViewTriState.False;

			CurrentColIndex = dataGridViewSchedule.Columns.Add( "trackName", "Название трека" );
			dataGridViewSchedule.Columns[CurrentColIndex].DataPropertyName = "trackName";
			dataGridViewSchedule.Columns[CurrentColIndex].ReadOnly = true;

			CurrentColIndex = dataGridViewSchedule.Columns.Add( "startTimeOfTrack", "Cтарт" );
			dataGridViewSchedule.Columns[CurrentColIndex].DataPropertyName = "startTimeOfTrack";
			dataGridViewSchedule.Columns[CurrentColIndex].Width = 65;
			dataGridViewSchedule.Columns[CurrentColIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dataGridViewSchedule.Columns[CurrentColIndex].Resizable = DataGridViewTriState.False;
			dataGridViewSchedule.Columns[CurrentColIndex].DefaultCellStyle.Format = "T";
			dataGridViewSchedule.Columns[CurrentColIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

			CurrentColIndex = dataGridViewSchedule.Columns.Add( "totalDurationOfTrack", "Длина" );
			dataGridViewSchedule.Columns[CurrentColIndex].DataPropertyName = "totalDurationOfTrack";
			dataGridViewSchedule.Columns[CurrentColIndex].Width = 65;
			dataGridViewSchedule.Columns[CurrentColIndex].ReadOnly = true;
			dataGridViewSchedule.Columns[CurrentColIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dataGridViewSchedule.Columns[CurrentColIndex].Resizable = DataGridViewTriState.False;
			dataGridViewSchedule.Columns[CurrentColIndex].DefaultCellStyle.Format = "T";
			dataGridViewSchedule.Columns[CurrentColIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

			CurrentColIndex = dataGridViewSchedule.Columns.Add( "volume", "Громкость" );
			dataGridViewSchedule.Columns[CurrentColIndex].DataPropertyName = "volume";
			dataGridViewSchedule.Columns[CurrentColIndex].Width = 35;
			dataGridViewSchedule.Columns[CurrentColIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			dataGridViewSchedule.Columns[CurrentColIndex].Resizable = DataGridViewTriState.False;
			dataGridViewSchedule.Columns[CurrentColIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

			CurrentColIndex = dataGridViewSchedule.Columns.Add( "prewMelodyName", "Пред-мелодия" );
			dataGridViewSchedule.Columns[CurrentColIndex].DataPropertyName = "prewMelodyName";
			dataGridViewSchedule.Columns[CurrentColIndex].ReadOnly = true;

			CurrentColIndex = dataGridViewSchedule.Columns.Add( "trackFunctionNote", "Примечание" );
			dataGridViewSchedule.Columns[CurrentColIndex].DataPropertyName = "trackFunctionNote";

			dataGridViewSchedule.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

			LoadSettings();
			FillDataGridView( GetCurrentDayOfWeek( ( int )DateTime.Now.DayOfWeek ) );
			tabControlWeekDays.SelectedIndex = currentSelectedDayOfWeek;
			MoveControlsToSelectedTab( tabControlWeekDays );

		}

		private void LoadSettings() {
			LoadSettings( Application.StartupPath + @"\" + setFile );
		}

		public void LoadSettings(string filePath) {
			Stream stream = null;
			try {
				int count = 0;

				stream = File.Open( filePath, FileMode.Open );
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

				prewMelodies.Clear();

				for( int i = 0; i < tracksNotes.Count; i++ ) {
					tracksNotes[i].tracksNotesForDayOfWeek.Clear();
					count = ( int )bf.Deserialize( stream );
					for( int j = 0; j < count; j++ ) {
						TrackScheduleNote note = ( TrackScheduleNote )bf.Deserialize( stream );
						tracksNotes[i].tracksNotesForDayOfWeek.Add( note );
					}
					tracksNotes[i].isActive = ( bool )bf.Deserialize( stream );
					tracksNotes[i].isLocked = ( bool )bf.Deserialize( stream );

				}

				count = ( int )bf.Deserialize( stream );
				for( int i = 0; i < count; i++ ) {
					TrackScheduleNote note = ( TrackScheduleNote )bf.Deserialize( stream );
					prewMelodies.Add( note );
				}
				checkBoxDisableSheduller.Checked = ( bool )bf.Deserialize( stream );
				stream.Close();

			}
			catch { }
			finally {
				if( stream != null ) {
					stream.Close();
				}
			}

			UpdatePrewMelodiesControl();
		}

		private void SaveSettings() {
			SaveSettings( Application.StartupPath + @"\" + setFile );
		}

		public void SaveSettings(string filePath) {
			Stream stream = null;
			try {				
				stream = File.Open( filePath, FileMode.Create );
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

				int count = 0;
				foreach( ScheduleForDayOfWeek stn in tracksNotes ) {
					count = stn.tracksNotesForDayOfWeek.Count;
					bf.Serialize( stream, count );
					foreach( TrackScheduleNote note in stn.tracksNotesForDayOfWeek ) {
						bf.Serialize( stream, note );
					}
					bf.Serialize( stream, stn.isActive );
					bf.Serialize( stream, stn.isLocked );
				}

				count = prewMelodies.Count;
				bf.Serialize( stream, count );
				foreach( TrackScheduleNote note in prewMelodies ) {
					bf.Serialize( stream, note );
				}
				bf.Serialize( stream, checkBoxDisableSheduller.Checked );
				stream.Close();
			}
			catch( Exception ex ) {
				ShowExeption( ex.Message );
			}
			finally {
				if( stream != null ) {
					stream.Close();
				}
			}
		}

		private void FillDataGridView( int dayIndex ) {
			if( dayIndex >= tracksNotes.Count ) {
				return;
			}

			currentSelectedDayOfWeek = dayIndex;
			dataGridViewSchedule.DataSource = GetListForDayOfWeek( currentSelectedDayOfWeek );
			checkBoxEnableScheduleForDayOfWeek.Checked = tracksNotes[currentSelectedDayOfWeek].isActive;
			ShowLockStateForDataGridViewSchedule();
			checkBoxEnableScheduleForDayOfWeek.Text = rusDayOfWeeks[dayIndex] + " - активно";
			ShowErrorsAndWarnings( ErrAndWarn.all );
		}

		private void ShowErrorsAndWarnings( ErrAndWarn flags ) {
			if( ( flags & ErrAndWarn.fileIsNotExist ) != 0 ) {
				fileIsNotExist_ = "";
				if( !File.Exists( alarmTrackPath ) ) {
					fileIsNotExist_ = fileIsNotExist_ + "Файл трека для кнопки \"" + buttonAlarm.Text + "\" не найден" + Environment.NewLine;
				}
				int rowIndex = 0;
				foreach( ScheduleForDayOfWeek dailyStn in tracksNotes ) {
					if( dailyStn.tracksNotesForDayOfWeek.Count > 0 ) {
						foreach( TrackScheduleNote track in dailyStn.tracksNotesForDayOfWeek ) {
							track.trackIsExist = true;
							if( !File.Exists( track.trackPath ) ) {
								fileIsNotExist_ = fileIsNotExist_ + "Ошибка в таблице \"" + rusDayOfWeeks[rowIndex] + "\" - файл ";
								fileIsNotExist_ = fileIsNotExist_ + track.trackPath + " не найден" + Environment.NewLine;
								track.trackIsExist = false;
							}
							if( track.prewMelodyPath != null && track.prewMelodyPath != "" ) {
								if( !File.Exists( track.prewMelodyPath ) ) {
									fileIsNotExist_ = fileIsNotExist_ + "Ошибка в таблице \"" + rusDayOfWeeks[rowIndex] + "\" -  файл ";
									fileIsNotExist_ = fileIsNotExist_ + track.prewMelodyPath + " не найден" + Environment.NewLine;
									track.trackIsExist = false;
								}
							}
						}
					}
					rowIndex++;
				}
				foreach( TrackScheduleNote track in prewMelodies ) {
					track.trackIsExist = true;
					if( !File.Exists( track.trackPath ) ) {
						fileIsNotExist_ = fileIsNotExist_ + "Ошибка в таблице предварительных мелодий - файл ";
						fileIsNotExist_ = fileIsNotExist_ + track.trackPath + " не найден" + Environment.NewLine;
						track.trackIsExist = false;
					}
				}
			}


			if( ( flags & ErrAndWarn.startTimeCollision ) != 0 ) {
				startTimeCollision_ = "";
				int rowIndex = 0;
				foreach( ScheduleForDayOfWeek dailyStn in tracksNotes ) {
					if( dailyStn.tracksNotesForDayOfWeek.Count > 0 ) {
						foreach( TrackScheduleNote track in dailyStn.tracksNotesForDayOfWeek ) {
							track.trackIsConflicted = false;
							DateTime startDateTime = DateTime.MinValue;
							startDateTime = startDateTime.AddTicks( track.startTimeOfTrack.TimeOfDay.Ticks );
							DateTime endDateTime = startDateTime.AddTicks( track.totalDurationOfTrack.TimeOfDay.Ticks );
							foreach( TrackScheduleNote otherTrack in dailyStn.tracksNotesForDayOfWeek ) {
								if( otherTrack != track ) {
									DateTime otherstartDateTime = DateTime.MinValue;
									otherstartDateTime = otherstartDateTime.AddTicks( otherTrack.startTimeOfTrack.TimeOfDay.Ticks );
									if( startDateTime.Ticks <= otherstartDateTime.Ticks && otherstartDateTime.Ticks <= endDateTime.Ticks ) {
										startTimeCollision_ = startTimeCollision_ + "Конфликт в таблице \"" + rusDayOfWeeks[rowIndex] + "\" - файл ";
										startTimeCollision_ = startTimeCollision_ + otherTrack.trackName + " прервет воспроизведение файла ";
										startTimeCollision_ = startTimeCollision_ + track.trackName + ", время старта которого в ";
										startTimeCollision_ = startTimeCollision_ + string.Format( "{0:T}", startDateTime ) + Environment.NewLine;
										track.trackIsConflicted = true;
									}
								}
							}
						}
					}
					rowIndex++;
				}
			}

			richTextBoxWarnings.Clear();
			if( fileIsNotExist_ == "" && startTimeCollision_ == "" ) {
				richTextBoxWarnings.Text = "Ошибок в таблицах расписаний и предварительных мелодий не обнаружено";
			}
			else {
				if( fileIsNotExist_ != "" ) {
					richTextBoxWarnings.Text = richTextBoxWarnings.Text + "Ошибки отсутствия файлов:" + Environment.NewLine + fileIsNotExist_ + Environment.NewLine;
				}
				if( startTimeCollision_ != "" ) {
					richTextBoxWarnings.Text = richTextBoxWarnings.Text + "Предупреждения конфликтов треков:" + Environment.NewLine + startTimeCollision_ + Environment.NewLine;
				}
			}

			dataGridViewSchedule.InvalidateColumn( dataGridViewSchedule.Columns["startTimeOfTrack"].Index );
		}

		private int GetCurrentDayOfWeek( int dayOfWeek ) {
			// System.DayOfWeek начинается с воскресенья=0, а здесь понедельник=0
			if( dayOfWeek == 0 ) {
				dayOfWeek = 6;
			}
			else {
				dayOfWeek--;
			}
			return dayOfWeek;
		}

		SortableBindingList<TrackScheduleNote> GetListForDayOfWeek( int dayOfWeek ) {
			if( dayOfWeek >= tracksNotes.Count ) {
				return null;
			}

			return tracksNotes[dayOfWeek].tracksNotesForDayOfWeek;
		}

		bool GetListForDayOfWeekIsActive( int dayOfWeek ) {
			if( dayOfWeek >= tracksNotes.Count ) {
				return false;
			}

			return tracksNotes[dayOfWeek].isActive;
		}

		private void ChangeActivityStateForDayOfWeek( bool state ) {
			if( currentSelectedDayOfWeek >= tracksNotes.Count ) {
				return;
			}
			tracksNotes[currentSelectedDayOfWeek].isActive = state;

			if( state == false && !checkBoxDisableSheduller.Checked && currentSelectedDayOfWeek == GetCurrentDayOfWeek( ( int )DateTime.Now.DayOfWeek ) && mainFormStartedDayOfWeek ) {
				DialogResult result = MessageBox.Show( "Выбрано отключение планировщика.\nВозможно в данный момент идет воспроизведение" +
				".Остановить воспроизведение?", "Вопрос", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
				if( result == DialogResult.Yes ) {
					StopTrack();
				}
			}
			mainFormStartedDayOfWeek = true;
		}

		void DisposeCriticalDataObjects() {
			playerTrack.Close();
			audioFilePropertier.Close();
		}

		public void AddTracks( DataGridView dataGridView ) {

			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.RestoreDirectory = true;
			openFileDialog.Multiselect = true;
			openFileDialog.Filter = "Все поддерживаемые типы (*.mp3;*.wav;*.wma)|*.mp3;*.wav;*.wma" +
			"|MPEG аудиофайлы (*.mp3)|*.mp3|WAV аудиофайлы (*.wav)|*.wav|Windows Media Audio файлы (*.wma)|*.wma|All files (*.*)|*.*";
			openFileDialog.FilterIndex = 1;
			if( openFileDialog.ShowDialog() == DialogResult.OK ) {
				string[] fileNames = openFileDialog.FileNames;
				if( fileNames.Length == 0 ) {
					return;
				}
				AddTracksFiles( dataGridView.Rows.Count, fileNames, dataGridView );
			}
		}

		public void AddTracksFiles( int indexTrackNote, string[] filePathes, DataGridView dataGridView ) {
			//снятие выделения
			dataGridView.ClearSelection();

			//получаем список
			SortableBindingList<TrackScheduleNote> dataGridViewSource = ( SortableBindingList<TrackScheduleNote> )dataGridView.DataSource;

			//пределы
			if( indexTrackNote < 0 ) {
				indexTrackNote = 0;
			}
			else if( indexTrackNote > dataGridViewSource.Count ) {
				indexTrackNote = dataGridViewSource.Count;
			}

			//переменные
			FileStream stream;
			BinaryReader reader;
			string fileName;
			TrackScheduleNote note;

			//останавливаем воспроизведение и сохраняем состояние
			bool IsPlaing = false;
			bool IsPaused = false;
			int playerVolume = 0;
			string filePath = "";
			ulong currentPosition = 0;
			if( playerTrack.IsPlaying ) {
				filePath = playerTrack.FileName;
				currentPosition = playerTrack.CurrentPosition;
				IsPaused = playerTrack.IsPaused;
				playerVolume = playerTrack.VolumeAll;
				playerTrack.Stop();
				playerTrack.Close();
				IsPlaing = true;
			}

			//добавляем файлы
			bool isCurrentCellSeted = false;
			foreach( string path in filePathes ) {
				if( Path.GetExtension( path ).ToLower() == ".mp3" || Path.GetExtension( path ).ToLower() == ".wav"
				   || Path.GetExtension( path ).ToLower() == ".wma" ) {
					stream = new FileStream( path, FileMode.Open, FileAccess.Read );
					reader = new BinaryReader( stream );
					try {
						fileName = Path.GetFileNameWithoutExtension( path );
						note = new TrackScheduleNote();
						note.trackName = fileName;
						note.trackPath = path;
						try {
							audioFilePropertier.Open( path );
							note.durationOfTrack = DateTime.MinValue.AddMilliseconds( audioFilePropertier.AudioLength );
							dataGridViewSource.Insert( indexTrackNote, note );
							if( !isCurrentCellSeted ) {
								isCurrentCellSeted = true;
								dataGridView.CurrentCell = dataGridView.Rows[indexTrackNote].Cells[0];
							}
							dataGridView.Rows[indexTrackNote].Selected = true;
							indexTrackNote++;
						}
						catch {
							MessageBox.Show( "Не удалось добавить трек " + note.trackPath, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
						}
					}
					catch( Exception ex ) {
						ShowExeption( ex.Message );
					}
					reader.Close();
					stream.Close();
				}
			}
			audioFilePropertier.Close();

			//восстанавливаем воспроизведение
			if( IsPlaing ) {
				playerTrack.Open( filePath );
				playerTrack.VolumeAll = playerVolume;
				if( currentPosition < playerTrack.AudioLength ) {
					playerTrack.Play( IntPtr.Zero );
					if( IsPaused ) {
						playerTrack.Pause();
					}
					playerTrack.Seek( currentPosition );
				}
			}

			RecalculateStartTimeForSelectedTracks( dataGridView );
		}

		public void RemoveTracks( DataGridView dataGridView ) {
			if( dataGridView.SelectedRows.Count == 0 ) {
				MessageBox.Show( "Выберите треки для удаления", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}
			DialogResult result = MessageBox.Show( "Вы действительно желаете удалить выбранные треки?", "Вопрос", MessageBoxButtons.YesNo, MessageBoxIcon.Question );
			if( result == DialogResult.Yes ) {
				// удаление из источника данных: под Mono Rows.Remove не убирает запись из списка
				SortableBindingList<TrackScheduleNote> dataGridViewSource = ( SortableBindingList<TrackScheduleNote> )dataGridView.DataSource;
				foreach( DataGridViewRow row in dataGridView.SelectedRows ) {
					dataGridViewSource.Remove( ( TrackScheduleNote )row.DataBoundItem );
				}

				ShowErrorsAndWarnings( ErrAndWarn.all );
			}
		}

		TrackScheduleNote GetSelectedTrackNote() {
			if( currentSelectedDayOfWeek >= tracksNotes.Count ) {
				return null;
			}
			if( dataGridViewSchedule.CurrentCell == null ) {
				return null;
			}
			SortableBindingList<TrackScheduleNote> TrackNotesForCurrentDay = tracksNotes[currentSelectedDayOfWeek].tracksNotesForDayOfWeek;
			if( TrackNotesForCurrentDay.Count == 0 ) {
				return null;
			}
			return TrackNotesForCurrentDay[dataGridViewSchedule.CurrentRow.Index];
		}

		TrackScheduleNote GetTrackNote( int index ) {
			if( currentSelectedDayOfWeek >= tracksNotes.Count ) {
				return null;
			}
			SortableBindingList<TrackScheduleNote> TrackNotesForCurrentDay = tracksNotes[currentSelectedDayOfWeek].tracksNotesForDayOfWeek;
			if( TrackNotesForCurrentDay.Count <= index ) {
				return null;
			}
			return TrackNotesForCurrentDay[index];
		}

		private void ChangeIsPlayingStateForSelestedTrack( DataGridView dataGridView ) {
			// перерисовка колонки выполняемости
			// сделана таким образом, ибо события строк (DataGridViewRow.Selected) не вызывается (behind hood)
			dataGridView.InvalidateColumn( 0 );
		}

		private void ChangeVolumeForSelestedTrack( int volume ) {
			foreach( DataGridViewRow row in dataGridViewSchedule.SelectedRows ) {
				TrackScheduleNote note = GetTrackNote( row.Index );
				if( note != null ) {
					if( note.trackIsPlaying ) {
						playerTrack.VolumeAll = volume * 10;
					}
					note.volume = ( byte )volume;
					dataGridViewSchedule.InvalidateColumn( dataGridViewSchedule.Columns["volume"].Index );
				}
			}
		}

		private void SetPrewMelodyForSelectedNote( int indexOfSelectedPrewMelody ) {
			foreach( DataGridViewRow rows in dataGridViewSchedule.SelectedRows ) {
				TrackScheduleNote note = GetTrackNote( rows.Index );
				if( note != null ) {
					if( indexOfSelectedPrewMelody == 0 ) {//если выбраны нет
						note.prewMelodyName = "";
						note.prewMelodyPath = "";
						note.durationOfPrewMelody = DateTime.MinValue;
						note.prewMelodyVolume = 100;
					}
					else {
						TrackScheduleNote prewMelody = prewMelodies[indexOfSelectedPrewMelody - 1];
						if( prewMelody != null ) {
							note.prewMelodyName = prewMelody.trackName;
							note.prewMelodyPath = prewMelody.trackPath;
							note.durationOfPrewMelody = prewMelody.durationOfTrack;
							note.prewMelodyVolume = prewMelody.volume;
						}
					}
					dataGridViewSchedule.InvalidateColumn( dataGridViewSchedule.Columns["prewMelodyName"].Index );
					dataGridViewSchedule.InvalidateColumn( dataGridViewSchedule.Columns["totalDurationOfTrack"].Index );
				}
			}
			ShowErrorsAndWarnings( ErrAndWarn.all );
		}

		public void RecalculateStartTimeForSelectedTracks( DataGridView dataGridView ) {
			if( dataGridView.SelectedRows.Count == 0 ) {
				return;
			}
			SortableBindingList<TrackScheduleNote> dataGridViewSource = ( SortableBindingList<TrackScheduleNote> )dataGridView.DataSource;

			// Устанавливаем наименьший индекс выделенных строк
			int IndexFocussed = dataGridView.Rows.Count - 1;
			foreach( DataGridViewRow row in dataGridView.SelectedRows ) {
				if( row.Index < IndexFocussed ) {
					IndexFocussed = row.Index;
				}
			}

			int selectedRowsCount = dataGridView.SelectedRows.Count;
			bool isCalcFromTop = true;
			if( selectedRowsCount < dataGridView.Rows.Count ) {
				if( IndexFocussed == 0 ) {
					isCalcFromTop = false;
				}
			}

			// рассчитываем места для не зафиксированных треков
			for( int i = 0; i < selectedRowsCount; i++ ) {
				// проверка на случай, если перетаскивалось в несуществующую строку(удаленную)
				if( IndexFocussed < dataGridViewSource.Count ) {
					if( isCalcFromTop == true ) {
						if( !dataGridViewSource[IndexFocussed].trackIsLocked ) {
							TrackScheduleNote currntNote = dataGridViewSource[IndexFocussed];
							if( IndexFocussed == 0 ) {
								currntNote.startTimeOfTrack = DateTime.MinValue;
							}
							else {
								TrackScheduleNote prevcurrentNote = dataGridViewSource[IndexFocussed - 1];
								DateTime startEndTime = prevcurrentNote.startTimeOfTrack.Add( TimeSpan.FromTicks( prevcurrentNote.totalDurationOfTrack.Ticks + TimeSpan.TicksPerSecond ) );
								if( startEndTime.Ticks < TimeSpan.TicksPerDay ) {
									currntNote.startTimeOfTrack = prevcurrentNote.startTimeOfTrack.Add( TimeSpan.FromTicks( prevcurrentNote.totalDurationOfTrack.Ticks + TimeSpan.TicksPerSecond ) );
								}
								else {
									currntNote.startTimeOfTrack = prevcurrentNote.startTimeOfTrack;
								}
							}
						}
					}
					else if( selectedRowsCount - IndexFocussed < dataGridView.Rows.Count ) {
						TrackScheduleNote previousNote = dataGridViewSource[selectedRowsCount - IndexFocussed - 1];
						TrackScheduleNote nextNote = dataGridViewSource[selectedRowsCount - IndexFocussed];
						if( !previousNote.trackIsLocked ) {
							if( previousNote.totalDurationOfTrack.Ticks + TimeSpan.TicksPerSecond < nextNote.startTimeOfTrack.Ticks ) {
								previousNote.startTimeOfTrack = nextNote.startTimeOfTrack.Subtract( TimeSpan.FromTicks( previousNote.totalDurationOfTrack.Ticks + TimeSpan.TicksPerSecond ) );
							}
							else {
								previousNote.startTimeOfTrack = DateTime.MinValue;
							}
						}
					}
					dataGridView.InvalidateRow( IndexFocussed );
					IndexFocussed++;
				}
			}

			ShowErrorsAndWarnings( MainForm.ErrAndWarn.startTimeCollision );
		}

		/// <summary>
		/// Обновить параметры предварительных мелодий
		/// </summary>
		private void UpdatePrewMelodiesControl() {
			comboBoxListOfPrewMelody.Items.Clear();
			comboBoxListOfPrewMelody.Items.Add( "Отсутствует" );
			foreach( TrackScheduleNote note in prewMelodies ) {
				comboBoxListOfPrewMelody.Items.Add( note.trackName );
			}
		}


		private void PlaySelectedTrack() {
			TrackScheduleNote SelectedTrack = GetSelectedTrackNote();
			if( SelectedTrack == null ) {
				return;
			}

			PlayTrack( SelectedTrack, dataGridViewSchedule );
		}

		public void PlayTrack( TrackScheduleNote track, DataGridView dataGridView ) {
			if( alarmingFlag ) {
				return;
			}
			if( track.trackPath != null && track.trackPath != "" ) {
				try {
					if( track.trackPath == currTrack.trackPath && playerTrack.IsPaused ) {
						playerTrack.Play( IntPtr.Zero );
					}
					else {
						currTrack.trackIsPlaying = false;
						currTrack = track;
						if( currTrack.prewMelodyPath == null || currTrack.prewMelodyPath == "" ) {
							playerTrack.Open( currTrack.trackPath );
							playerTrack.VolumeAll = currTrack.volume * 10;
							playerTrack.Play( IntPtr.Zero );
						}
						else {
							playerTrack.Open( currTrack.prewMelodyPath );
							playerTrack.VolumeAll = currTrack.prewMelodyVolume * 10;
							if( !playingComplete ) {
								playerTrack.Play( this.Handle );
								skipMessage = true;
							}
							else {
								playingComplete = false;
								playerTrack.Play( this.Handle );
							}
						}
						currTrack.trackIsPlaying = true;
						ChangeIsPlayingStateForSelestedTrack( dataGridView );
					}
				}
				catch( Exception ex ) {
					StopTrack();
					playerTrack.Close();
					PlayingComplete();
					MessageBox.Show( ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
			//else: нет выборки => игнорируем
		}

		public void PlayingComplete() {
			if( !skipMessage ) {
				playingComplete = true;
				if( currTrack.prewMelodyPath != "" && currTrack.prewMelodyPath != null ) {
					try {
						playerTrack.Open( currTrack.trackPath );
						playerTrack.VolumeAll = currTrack.volume * 10;
						playerTrack.Play( IntPtr.Zero );
					}
					catch( Exception ex ) {
						StopTrack();
						playerTrack.Close();
						MessageBox.Show( ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error );
					}
				}
			}
			skipMessage = false;
		}

		public void PauseTrack() {
			try {
				playerTrack.Pause();
			}
			catch { }
		}

		public void StopTrack() {
			try {
				playerTrack.Stop();
			}
			catch { }
			currTrack.trackIsPlaying = false;
			ChangeIsPlayingStateForSelestedTrack( dataGridViewSchedule );
		}
		#endregion
	}

	
}
