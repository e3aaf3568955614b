/*
 * Shows the pre-melody notes in a grid with three fixed columns and passes play, pause, stop, add,
 * remove and the clipboard actions to MainForm together with this grid. The grid's row index is
 * used directly as the index into the bound list, both to find the current note and to find each
 * selected one. The volume slider follows the current row, and moving it writes the new value into
 * every selected row. If one of those notes is playing, the live player is updated too.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.Media;


using System.Runtime.Serialization.Formatters.Binary;

namespace Week_Scheduler
{
    /// <summary>
    /// Window for auditioning and editing the pre-melody list. Playback, clipboard, drag and
    /// drop, adding and removing are all handed to MainForm. The grid is bound to the list passed
    /// in, so every edit changes the caller's list in place.
    /// </summary>
    public class PrewMelodyForm : Form
    {
        /// <summary>
        /// Holds the context menu, the one component created with it, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonRemoveTracks;
        private System.Windows.Forms.Button buttonPauseCurrentTrack;
        private System.Windows.Forms.Button buttonStopCurrentTrack;
        private DragDropAbleDataGridView dataGridViewPrewMelody;
        private System.Windows.Forms.Button buttonAddTracks;
        private System.Windows.Forms.Button buttonPlaySelectedTrack;
        private System.Windows.Forms.TrackBar trackBarVolume;
        private System.Windows.Forms.PictureBox pictureBoxVolume;
        public System.Windows.Forms.ContextMenuStrip contextMenuStripDataGridView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
        private System.Windows.Forms.Button buttonExit;

        /// <summary>
        /// Set in the constructor and used by nearly every handler.
        /// </summary>
        private MainForm mainForm = null;
        /// <summary>
        /// The list given by the caller and bound as the grid's DataSource; the lookup methods
        /// index it by grid row.
        /// </summary>
        private SortableBindingList<TrackScheduleNote> prewMelodies;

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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.buttonRemoveTracks = new System.Windows.Forms.Button();
            this.buttonPauseCurrentTrack = new System.Windows.Forms.Button();
            this.buttonStopCurrentTrack = new System.Windows.Forms.Button();
            this.buttonAddTracks = new System.Windows.Forms.Button();
            this.buttonPlaySelectedTrack = new System.Windows.Forms.Button();
            this.trackBarVolume = new System.Windows.Forms.TrackBar();
            this.pictureBoxVolume = new System.Windows.Forms.PictureBox();
            this.contextMenuStripDataGridView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonExit = new System.Windows.Forms.Button();
            this.dataGridViewPrewMelody = new DragDropAbleDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVolume)).BeginInit();
            this.contextMenuStripDataGridView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPrewMelody)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonRemoveTracks
            // 
            this.buttonRemoveTracks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRemoveTracks.Location = new System.Drawing.Point(250, 304);
            this.buttonRemoveTracks.Name = "buttonRemoveTracks";
            this.buttonRemoveTracks.Size = new System.Drawing.Size(74, 27);
            this.buttonRemoveTracks.TabIndex = 11;
            this.buttonRemoveTracks.Text = "Удалить";
            this.buttonRemoveTracks.UseVisualStyleBackColor = true;
            this.buttonRemoveTracks.Click += new System.EventHandler(this.buttonRemoveTracks_Click);
            // 
            // buttonPauseCurrentTrack
            // 
            this.buttonPauseCurrentTrack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonPauseCurrentTrack.Location = new System.Drawing.Point(65, 304);
            this.buttonPauseCurrentTrack.Name = "buttonPauseCurrentTrack";
            this.buttonPauseCurrentTrack.Size = new System.Drawing.Size(47, 27);
            this.buttonPauseCurrentTrack.TabIndex = 9;
            this.buttonPauseCurrentTrack.Text = "Пауза";
            this.buttonPauseCurrentTrack.UseVisualStyleBackColor = true;
            this.buttonPauseCurrentTrack.Click += new System.EventHandler(this.buttonPauseCurrentTrack_Click);
            // 
            // buttonStopCurrentTrack
            // 
            this.buttonStopCurrentTrack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonStopCurrentTrack.Location = new System.Drawing.Point(118, 304);
            this.buttonStopCurrentTrack.Name = "buttonStopCurrentTrack";
            this.buttonStopCurrentTrack.Size = new System.Drawing.Size(47, 27);
            this.buttonStopCurrentTrack.TabIndex = 10;
            this.buttonStopCurrentTrack.Text = "Стоп";
            this.buttonStopCurrentTrack.UseVisualStyleBackColor = true;
            this.buttonStopCurrentTrack.Click += new System.EventHandler(this.buttonStopCurrentTrack_Click);
            // 
            // buttonAddTracks
            // 
            this.buttonAddTracks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAddTracks.Location = new System.Drawing.Point(171, 304);
            this.buttonAddTracks.Name = "buttonAddTracks";
            this.buttonAddTracks.Size = new System.Drawing.Size(73, 27);
            this.buttonAddTracks.TabIndex = 8;
            this.buttonAddTracks.Text = "Добавить";
            this.buttonAddTracks.UseVisualStyleBackColor = true;
            this.buttonAddTracks.Click += new System.EventHandler(this.buttonAddTracks_Click);
            // 
            // buttonPlaySelectedTrack
            // 
            this.buttonPlaySelectedTrack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonPlaySelectedTrack.Location = new System.Drawing.Point(12, 304);
            this.buttonPlaySelectedTrack.Name = "buttonPlaySelectedTrack";
            this.buttonPlaySelectedTrack.Size = new System.Drawing.Size(47, 27);
            this.buttonPlaySelectedTrack.TabIndex = 7;
            this.buttonPlaySelectedTrack.Text = "Старт";
            this.buttonPlaySelectedTrack.UseVisualStyleBackColor = true;
            this.buttonPlaySelectedTrack.Click += new System.EventHandler(this.buttonPlaySelectedTrack_Click);
            // 
            // trackBarVolume
            // 
            this.trackBarVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.trackBarVolume.Location = new System.Drawing.Point(358, 300);
            this.trackBarVolume.Maximum = 100;
            this.trackBarVolume.Name = "trackBarVolume";
            this.trackBarVolume.Size = new System.Drawing.Size(122, 42);
            this.trackBarVolume.TabIndex = 12;
            this.trackBarVolume.TickFrequency = 10;
            this.trackBarVolume.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trackBarVolume.Scroll += new System.EventHandler(this.trackBarVolume_Scroll);
            // 
            // pictureBoxVolume
            // 
            this.pictureBoxVolume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxVolume.BackgroundImage = global::Week_Scheduler.Properties.Resources.volume1;
            this.pictureBoxVolume.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxVolume.Location = new System.Drawing.Point(333, 311);
            this.pictureBoxVolume.Name = "pictureBoxVolume";
            this.pictureBoxVolume.Size = new System.Drawing.Size(19, 20);
            this.pictureBoxVolume.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxVolume.TabIndex = 15;
            this.pictureBoxVolume.TabStop = false;
            // 
            // contextMenuStripDataGridView
            // 
            this.contextMenuStripDataGridView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCut,
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemPaste,
            this.toolStripMenuItemDelete,
            this.toolStripSeparator,
            this.toolStripMenuItemSelectAll});
            this.contextMenuStripDataGridView.Name = "contextMenuStripDataGridView";
            this.contextMenuStripDataGridView.Size = new System.Drawing.Size(157, 120);
            this.contextMenuStripDataGridView.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripDataGridView_ItemClicked);
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
            this.toolStripMenuItemCut.Size = new System.Drawing.Size(156, 22);
            this.toolStripMenuItemCut.Text = "Вырезать";
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            this.toolStripMenuItemCopy.Size = new System.Drawing.Size(156, 22);
            this.toolStripMenuItemCopy.Text = "Копировать";
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
            this.toolStripMenuItemPaste.Size = new System.Drawing.Size(156, 22);
            this.toolStripMenuItemPaste.Text = "Вставить";
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            this.toolStripMenuItemDelete.Size = new System.Drawing.Size(156, 22);
            this.toolStripMenuItemDelete.Text = "Удалить";
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(153, 6);
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            this.toolStripMenuItemSelectAll.Size = new System.Drawing.Size(156, 22);
            this.toolStripMenuItemSelectAll.Text = "Выделить все";
            // 
            // buttonExit
            // 
            this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExit.Location = new System.Drawing.Point(480, 304);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(74, 27);
            this.buttonExit.TabIndex = 17;
            this.buttonExit.Text = "OK";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // dataGridViewPrewMelody
            // 
            this.dataGridViewPrewMelody.AllowDrop = true;
            this.dataGridViewPrewMelody.AllowUserToAddRows = false;
            this.dataGridViewPrewMelody.AllowUserToDeleteRows = false;
            this.dataGridViewPrewMelody.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            this.dataGridViewPrewMelody.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewPrewMelody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewPrewMelody.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewPrewMelody.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPrewMelody.ContextMenuStrip = this.contextMenuStripDataGridView;
            this.dataGridViewPrewMelody.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewPrewMelody.Name = "dataGridViewPrewMelody";
            this.dataGridViewPrewMelody.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPrewMelody.Size = new System.Drawing.Size(542, 282);
            this.dataGridViewPrewMelody.TabIndex = 6;
            this.dataGridViewPrewMelody.CurrentCellChanged += new System.EventHandler(this.dataGridViewPrewMelody_CurrentCellChanged);
            this.dataGridViewPrewMelody.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridViewPrewMelody_DragDrop);
            // 
            // PrewMelodyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(566, 343);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.pictureBoxVolume);
            this.Controls.Add(this.buttonRemoveTracks);
            this.Controls.Add(this.trackBarVolume);
            this.Controls.Add(this.buttonPauseCurrentTrack);
            this.Controls.Add(this.buttonStopCurrentTrack);
            this.Controls.Add(this.dataGridViewPrewMelody);
            this.Controls.Add(this.buttonAddTracks);
            this.Controls.Add(this.buttonPlaySelectedTrack);
            this.MinimumSize = new System.Drawing.Size(574, 370);
            this.Name = "PrewMelodyForm";
            this.Text = "Предварительные мелодии";
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVolume)).EndInit();
            this.contextMenuStripDataGridView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPrewMelody)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public PrewMelodyForm(SortableBindingList<TrackScheduleNote> dataSource, MainForm form)
        {
            mainForm = form;
            // The icon is read from form before anything else, so form must not be null.
            this.Icon = mainForm.Icon;
            prewMelodies = dataSource;
            InitializeComponent();

            // With automatic columns off, only the three columns added below appear, each bound
            // through its DataPropertyName.
            dataGridViewPrewMelody.AutoGenerateColumns = false;
            // Sizing is off while the widths are set and is switched back to Fill at the end. The
            // two columns with AutoSizeMode None keep 65 and 35 pixels, and the track name column
            // takes the remaining width.
            dataGridViewPrewMelody.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            int colInd = dataGridViewPrewMelody.Columns.Add("trackName", "Название трека");
            dataGridViewPrewMelody.Columns[colInd].DataPropertyName = "trackName";
            dataGridViewPrewMelody.Columns[colInd].Width = 305;
            dataGridViewPrewMelody.Columns[colInd].ReadOnly = true;

            colInd = dataGridViewPrewMelody.Columns.Add("totalDurationOfTrack", "Длина");
            dataGridViewPrewMelody.Columns[colInd].DataPropertyName = "totalDurationOfTrack";
            dataGridViewPrewMelody.Columns[colInd].Width = 65;
            dataGridViewPrewMelody.Columns[colInd].ReadOnly = true;
            dataGridViewPrewMelody.Columns[colInd].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewPrewMelody.Columns[colInd].Resizable = DataGridViewTriState.False;
            dataGridViewPrewMelody.Columns[colInd].DefaultCellStyle.Format = "T";
            dataGridViewPrewMelody.Columns[colInd].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // The column name "volume" is what ChangeVolumeForSelestedTrack looks up to redraw
            // this column.
            colInd = dataGridViewPrewMelody.Columns.Add("volume", "Громкость");
            dataGridViewPrewMelody.Columns[colInd].DataPropertyName = "volume";
            dataGridViewPrewMelody.Columns[colInd].Width = 35;
            dataGridViewPrewMelody.Columns[colInd].ReadOnly = true;
            dataGridViewPrewMelody.Columns[colInd].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewPrewMelody.Columns[colInd].Resizable = DataGridViewTriState.False;
            dataGridViewPrewMelody.Columns[colInd].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            dataGridViewPrewMelody.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // These handlers are MainForm's own methods, so painting and key handling in this grid
            // run through the same code as in MainForm.
            dataGridViewPrewMelody.RowPrePaint += new DataGridViewRowPrePaintEventHandler(mainForm.dataGridView_RowPrePaint);
            dataGridViewPrewMelody.CellPainting += new DataGridViewCellPaintingEventHandler(mainForm.dataGridView_CellPainting);
            dataGridViewPrewMelody.KeyUp += new KeyEventHandler(mainForm.dataGridView_KeyUp);

            // The grid is bound last, after its columns exist, so the rows fill the defined
            // columns.
            dataGridViewPrewMelody.DataSource = prewMelodies;
        }

        //D&D
        private void dataGridViewPrewMelody_DragDrop(object sender, DragEventArgs e)
        {
            // The drop goes to MainForm with this grid as the sender.
            mainForm.dataGridView_DragDrop(sender, e);
        }

        //Действия при смене выделенного трека в списке предварительных мелодий
        private void dataGridViewPrewMelody_CurrentCellChanged(object sender, EventArgs e)
        {
            // The slider only shows this row's volume: its handler runs on Scroll, which a change of
            // Value from code does not raise, so the selected rows keep their own volumes.
            TrackScheduleNote note = this.GetSelectedTrackNote();
            // With no current row there is nothing to show. Otherwise, with Maximum 100, a note
            // volume of 70 puts the slider at 70 * 100 / 100 = 70.
            if (note == null)
                return;

            //Установим громкость в ползунке
            this.trackBarVolume.Value = note.volume * this.trackBarVolume.Maximum / 100;
        }

        private void buttonAddTracks_Click(object sender, EventArgs e)
        {
            mainForm.AddTracks(dataGridViewPrewMelody);
        }

        private void buttonRemoveTracks_Click(object sender, EventArgs e)
        {
            // Goes through the same MainForm call as the Delete menu item.
            mainForm.RemoveTracks(dataGridViewPrewMelody);
        }

        private void buttonPlaySelectedTrack_Click(object sender, EventArgs e)
        {
            // GetSelectedPrewMelody does not check the row against the list's length, unlike
            // GetSelectedTrackNote.
            TrackScheduleNote note = this.GetSelectedPrewMelody();
            if (note == null)
                return;

            mainForm.PlayTrack(note, dataGridViewPrewMelody);
        }

        private void buttonPauseCurrentTrack_Click(object sender, EventArgs e)
        {
            mainForm.PauseTrack();
        }

        private void buttonStopCurrentTrack_Click(object sender, EventArgs e)
        {
            mainForm.StopTrack();
        }

        //Смена громкости
        private void trackBarVolume_Scroll(object sender, EventArgs e)
        {
            // Example: with Maximum 100, position 45 gives 45 * 100 / 100 = 45 percent.
            TrackBar tb = (TrackBar)sender;
            // Converts the slider position to a 0-100 percentage with integer division.
            this.ChangeVolumeForSelestedTrack(tb.Value * 100 / tb.Maximum);
        }


        //Обработка нажатия на пункты контекстного меню для dataGridViewPrewMelody
        private void contextMenuStripDataGridView_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ContextMenuStrip contextMenuStripSender = (ContextMenuStrip)sender;
            // Items are matched by their Name through the strip's Items indexer, and each branch
            // passes this grid so MainForm acts on it.
            if (e.ClickedItem == contextMenuStripSender.Items["toolStripMenuItemCut"] ||
                e.ClickedItem == contextMenuStripSender.Items["toolStripMenuItemCopy"])
            {
                // Cut and Copy share one MainForm call, and the flag tells it which of the two was
                // chosen.
                bool formatCut = false;
                if (e.ClickedItem == contextMenuStripSender.Items["toolStripMenuItemCut"])
                    formatCut = true;

                mainForm.CopySelectedTracks(formatCut, dataGridViewPrewMelody);
            }
            else if (e.ClickedItem == contextMenuStripSender.Items["toolStripMenuItemPaste"])
            {
                mainForm.PasteSelectedTracks(dataGridViewPrewMelody);
            }
            else if (e.ClickedItem == contextMenuStripSender.Items["toolStripMenuItemDelete"])
            {
                mainForm.RemoveTracks(dataGridViewPrewMelody);
            }
            else if (e.ClickedItem == contextMenuStripSender.Items["toolStripMenuItemSelectAll"])
            {
                mainForm.SelectAllTracks(dataGridViewPrewMelody);
            }
            else if (e.ClickedItem == contextMenuStripSender.Items["toolStripMenuItemRecalculateSelected"])
            {
                mainForm.RecalculateStartTimeForSelectedTracks(dataGridViewPrewMelody);
            }
        }

        //Получение выбранной в таблице мелодии предварительного расписания
        private TrackScheduleNote GetSelectedPrewMelody()
        {
            // CurrentCell is null when nothing is selected. The row index is used directly as the
            // list index, which relies on the grid being bound straight to prewMelodies.
            if (dataGridViewPrewMelody.CurrentCell == null)
                return null;

            // An empty list means the row cannot map to a note.
            if (prewMelodies.Count == 0)
                return null;

            return prewMelodies[dataGridViewPrewMelody.CurrentRow.Index];
        }

        //Получение выбранной в расписании мелодии
        private TrackScheduleNote GetSelectedTrackNote()
        {
            // Same guards as GetSelectedPrewMelody, but the index is then bounds-checked in
            // GetTrackNote.
            if (dataGridViewPrewMelody.CurrentCell == null)
                return null;

            if (prewMelodies.Count == 0)
                return null;

            return this.GetTrackNote(dataGridViewPrewMelody.CurrentRow.Index);
        }

        //Получение мелодии с номером index из таблицы с мелодиями расписания
        private TrackScheduleNote GetTrackNote(int index)
        {
            // An index at or past the end gives null; for example, index 3 in a list of 3 notes.
            if (prewMelodies.Count <= index)
                return null;

            return prewMelodies[index];
        }

        //Смена громкости выбранных треков
        private void ChangeVolumeForSelestedTrack(int volume)
        {
            TrackScheduleNote note;
            // Each selected row is handled on its own, so every row in a multi-row selection gets
            // the same volume.
            foreach (DataGridViewRow dgvRow in dataGridViewPrewMelody.SelectedRows)
            {
                note = this.GetTrackNote(dgvRow.Index);
                if (note != null)
                {
                    // Only the track that is playing changes the live player volume.
                    if (note.trackIsPlaying)
                        mainForm.playerTrack.VolumeAll = volume * 10; //Для проигрывателя громкость задается в диапозоне 0-1000, а в расписании - 0-100
                    // The cast to byte holds because the slider yields 0 to 100.
                    note.volume = (byte)volume;

                    // Redraws the column so the new value shows; it is looked up by the name given
                    // in the constructor.
                    dataGridViewPrewMelody.InvalidateColumn(dataGridViewPrewMelody.Columns["volume"].Index);
                }
            }
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            // Edits were already made on the bound list, so closing needs nothing more.
            this.Close();
        }
    }
}
