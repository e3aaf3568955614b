/*
 * xUnit tests that drive the main window through its private controls and handlers, found by name
 * through the Ui helper, and check the schedule data behind the grids. Helpers at the top read
 * today's grid and its bound list, add files, select rows, and fake keys, menu clicks, mouse
 * presses, drags and paints. Dialogs opened by an action are answered by Ui.Answer, one handler
 * per dialog in opening order. The list of strings it returns is compared with dialog titles and
 * message texts. Some tests write registry values before starting the window or read them after it
 * exits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using WaveLib.AudioMixer;
using Week_Scheduler;
using Xunit;

// One test for each job of the program (shared/JOBS.md), then the rules that the jobs rest on.
// Every test starts the main window as Program.Main does, over a fresh schedule and registry.
public class JobTests
{
    /// <summary>
    /// Monday-first day index: DayOfWeek counts Sunday as 0, so adding 6 mod 7 maps Monday 1 to 0
    /// and Sunday 0 to 6. This matches the tab order the first test asserts.
    /// </summary>
    static readonly int today = ((int)DateTime.Now.DayOfWeek + 6) % 7;
    /// <summary>
    /// Machine-wide autostart key; tests write, read and delete a value named after the product
    /// under it.
    /// </summary>
    const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\";
    // Application.ProductName as the program reads it
    static readonly string Product = typeof(MainForm).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;

    static DragDropAbleDataGridView Grid(MainForm main) { return Ui.Get<DragDropAbleDataGridView>(main, "dataGridViewSchedule"); }
    /// <summary>
    /// Casting the grid's DataSource gives the very list the window holds for the day shown, which
    /// the first test confirms with Assert.Same.
    /// </summary>
    static SortableBindingList<TrackScheduleNote> Day(MainForm main) { return (SortableBindingList<TrackScheduleNote>)Grid(main).DataSource; }
    static List<ScheduleForDayOfWeek> Week(MainForm main) { return Ui.Get<List<ScheduleForDayOfWeek>>(main, "tracksNotes"); }
    static string DayName(MainForm main, int day) { return Ui.Get<string[]>(main, "rusDayOfWeeks")[day]; }
    static string[] Names(MainForm main) { return Day(main).Select(note => note.trackName).ToArray(); }
    /// <summary>
    /// Times are DateTime values counted from DateTime.MinValue, so this offset is the time of day
    /// or the duration in milliseconds; At(600) gives 600000 ms, ten minutes after midnight.
    /// </summary>
    static double Ms(DateTime time) { return (time - DateTime.MinValue).TotalMilliseconds; }
    static DateTime At(double seconds) { return DateTime.MinValue.AddSeconds(seconds); }

    /// <summary>
    /// Appends at the end by passing the current row count as the insert index.
    /// </summary>
    static void Add(MainForm main, params string[] paths) { main.AddTracksFiles(Grid(main).Rows.Count, paths, Grid(main)); }

    static void Select(DataGridView grid, params int[] rows)
    {
        // Clearing first makes the given rows the only selection, whatever was selected before.
        grid.ClearSelection();
        foreach (int row in rows)
            grid.Rows[row].Selected = true;
    }

    /// <summary>
    /// Calls the window's key-up handler directly with the grid as sender, with no real keyboard
    /// input.
    /// </summary>
    static void Key(MainForm main, Keys keys) { main.dataGridView_KeyUp(Grid(main), new KeyEventArgs(keys)); }

    static void Menu(MainForm main, string item)
    {
        ContextMenuStrip menu = main.contextMenuStripDataGridView;
        // Looks the item up by its Name and feeds it to the click handler without opening the
        // menu.
        main.contextMenuStripDataGridView_ItemClicked(menu, new ToolStripItemClickedEventArgs(menu.Items[item]));
    }

    static void Play(MainForm main, int row)
    {
        // Start plays the row that holds the current cell, so setting the cell picks the track.
        Grid(main).CurrentCell = Grid(main)[1, row];
        Ui.Click(main, "Старт");
    }

    // A drag over the grid, below its rows
    static DragEventArgs Drag(DataGridView grid, IDataObject data)
    {
        // Five pixels above the grid's bottom edge, converted to screen coordinates because
        // DragEventArgs carries screen points; with only a few rows this lands below the last row.
        Point point = grid.PointToScreen(new Point(20, grid.Height - 5));
        // All effects are allowed and the current one is None, so whichever of Copy, Move or None
        // the handler chooses is what the tests read back.
        return new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.All, DragDropEffects.None);
    }

    // A mouse press in the middle of a cell; column -1 is the row header
    static void Press(DataGridView grid, MouseButtons button, int column, int row)
    {
        // false asks for the whole cell rectangle rather than only its visible part.
        Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
        Ui.Call(grid, "OnMouseDown", new MouseEventArgs(button, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0));
    }

    // Paints the grid as a repaint of the window does; a paint that throws fails the test
    static void Paint(DataGridView grid)
    {
        // An off-screen bitmap the size of the grid stands in for the screen.
        using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
        using (Graphics graphics = Graphics.FromImage(bitmap))
            Ui.Call(grid, "OnPaint", new PaintEventArgs(graphics, grid.ClientRectangle));
    }

    static void HeaderDoubleClick(DataGridView grid, int column)
    {
        // Row -1 is the column header, so this double-clicks the header of the given column.
        Rectangle header = grid.GetCellDisplayRectangle(column, -1, false);
        Ui.Call(grid, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, header.X + header.Width / 2, header.Y + header.Height / 2, 0));
    }

    [Fact]
    public void Start_ShowsTodaysScheduleClockWarningsAndTray()
    {
        Ui.Run(main =>
        {
            TabControl tabs = Ui.Get<TabControl>(main, "tabControlWeekDays");
            Assert.Equal("Недельный Планировщик", main.Text);
            Assert.Equal(7, tabs.TabCount);
            Assert.Equal(today, tabs.SelectedIndex);
            Assert.Same(Week(main)[today].tracksNotesForDayOfWeek, Day(main));
            Label time = Ui.Get<Label>(main, "labelCurrentTime");
            // The clock label is filled later, so Ui.Until polls until it is non-blank instead of
            // reading it at once.
            Assert.True(Ui.Until(() => time.Text.Trim() != ""));
            Assert.Equal(DayName(main, today), Ui.Get<Label>(main, "labelCurrentDayOfWeek").Text);
            Assert.Equal("Ошибок в таблицах расписаний и предварительных мелодий не обнаружено", Ui.Get<RichTextBox>(main, "richTextBoxWarnings").Text);
            NotifyIcon tray = Ui.Get<NotifyIcon>(main, "notifyIcon_TrayIcon");
            Assert.True(tray.Visible);
            // Each tray item's text is a verb with a trailing space followed by the window title.
            Assert.Equal(new[] { "Развернуть ", "Настройки ", "Закрыть " }.Select(item => item + main.Text),
                tray.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text));
        });
    }

    [Fact]
    public void SecondStart_ShowMeMessageShowsTheRunningWindow()
    {
        Ui.Run(main =>
        {
            main.Hide();
            // Registering the same name yields the same message id in every process, which is how
            // a second start can reach this window; hiding it first makes the assert prove the
            // message showed it.
            Assert.True(NativeMethods.PostMessage(main.Handle, NativeMethods.RegisterWindowMessage("WM_SHOWME"), IntPtr.Zero, IntPtr.Zero));
            Assert.True(Ui.Until(() => main.Visible));
        });
    }

    [Fact]
    public void AddTracks_ReadLengthsChainStartTimesAndRefuseUnreadableFiles()
    {
        Ui.Run(main =>
        {
            string first = Ui.Wav("first", 2.5), bad = Path.Combine(Ui.Folder, "bad.wav");
            File.WriteAllText(bad, "not a sound");
            Ui.Answer(() => Ui.Click(main, "Добавить"), Ui.Pick(first));
            // The unreadable file is refused with one message, while the mp3 listed after it is
            // still added.
            Assert.Equal(new[] { "Не удалось добавить трек " + bad }, Ui.Answer(() => Add(main, bad, Ui.Mp3("second", 100))));
            Assert.Equal(new[] { "first", "second" }, Names(main));
            Assert.Equal(new[] { 2500.0, 2612.0 }, Day(main).Select(note => Ms(note.durationOfTrack)));
            // Each start is the previous start plus its length plus one second: 0 + 2500 + 1000 =
            // 3500 ms.
            Assert.Equal(new[] { 0.0, 3500.0 }, Day(main).Select(note => Ms(note.startTimeOfTrack)));
        });
    }

    [Fact]
    public void Drop_FilesAreAddedAndTheGridsOwnRowRecalculates()
    {
        Ui.Run(main =>
        {
            DragDropAbleDataGridView grid = Grid(main);
            Add(main, Ui.Wav("one", 1));
            DragEventArgs files = Drag(grid, new DataObject(DataFormats.FileDrop, new[] { Ui.Wav("two", 1) }));
            Ui.Call(grid, "OnDragOver", files);
            Assert.Equal(DragDropEffects.Copy, files.Effect);
            Ui.Call(grid, "OnDragDrop", files);
            Assert.Equal(new[] { "one", "two" }, Names(main));

            // Pushing the start off the chain and then dropping the row again shows that a row
            // move recalculates: 1000 ms of "one" plus the one-second gap puts "two" back at 2000
            // ms.
            Day(main)[1].startTimeOfTrack = At(600);
            Select(grid, 1);
            // A DataObject wrapping a grid row is an internal row move, answered with Move, while
            // plain text is refused with None.
            DragEventArgs row = Drag(grid, new DataObject(grid.Rows[1]));
            Ui.Call(grid, "OnDragOver", row);
            Assert.Equal(DragDropEffects.Move, row.Effect);
            Ui.Call(grid, "OnDragDrop", row);
            Assert.Equal(2000.0, Ms(Day(main)[1].startTimeOfTrack));

            DragEventArgs text = Drag(grid, new DataObject(DataFormats.Text, "text"));
            Ui.Call(grid, "OnDragOver", text);
            Assert.Equal(DragDropEffects.None, text.Effect);
        });
    }

    [Fact]
    public void Remove_AsksFirstAndNeedsASelection()
    {
        Ui.Run(main =>
        {
            Add(main, Ui.Wav("r1", 1), Ui.Wav("r2", 1), Ui.Wav("r3", 1));
            Grid(main).ClearSelection();
            // With nothing selected, the Delete button only warns.
            Assert.Equal(new[] { "Выберите треки для удаления" }, Ui.Answer(() => Ui.Click(main, "Удалить")));
            Ui.Get<Button>(main, "buttonAddTracks").Focus();
            // A row-header press is expected to take focus from the button that was focused just
            // before.
            Press(Grid(main), MouseButtons.Left, -1, 1);
            Assert.True(Grid(main).Focused);
            Select(Grid(main), 1);
            // The Delete key asks the same question; left without a yes, it removes nothing.
            Ui.Answer(() => Key(main, Keys.Delete));
            Assert.Equal(3, Day(main).Count);
            Ui.Answer(() => Menu(main, "toolStripMenuItemDelete"), Ui.Yes);
            Assert.Equal(new[] { "r1", "r3" }, Names(main));
        });
    }

    [Fact]
    public void CopyCutPaste_InsertCopiesAtTheCurrentRow()
    {
        Ui.Run(main =>
        {
            DragDropAbleDataGridView grid = Grid(main);
            Add(main, Ui.Wav("c1", 1), Ui.Wav("c2", 2), Ui.Wav("c3", 3));
            Select(grid, 0);
            Key(main, Keys.Control | Keys.C);
            grid.CurrentCell = grid[1, 2];
            // Paste inserts before the current row (index 2) and shifts the later rows down.
            Key(main, Keys.Control | Keys.V);
            Assert.Equal(new[] { "c1", "c2", "c1", "c3" }, Names(main));
            // The pasted row is a separate object, so editing it leaves the source row unchanged.
            Assert.NotSame(Day(main)[0], Day(main)[2]);
            // Starts are recalculated from the top: c1 at 0, c2 at 0 + 1000 + 1000 = 2000, and the
            // pasted c1 at 2000 + 2000 + 1000 = 5000 ms.
            Assert.Equal(new[] { 0.0, 2000.0, 5000.0 }, Day(main).Take(3).Select(note => Ms(note.startTimeOfTrack)));

            Select(grid, 3);
            Menu(main, "toolStripMenuItemCut");
            grid.CurrentCell = grid[1, 0];
            Menu(main, "toolStripMenuItemPaste");
            // Cut takes c3 from the end, and pasting at row 0 puts it first.
            Assert.Equal(new[] { "c3", "c1", "c2", "c1" }, Names(main));
            Menu(main, "toolStripMenuItemSelectAll");
            Assert.Equal(4, grid.SelectedRows.Count);
        });
    }

    [Fact]
    public void Recalculate_ChainsSelectedUnlockedRowsAndBacksTheFirstRowOffItsNext()
    {
        Ui.Run(main =>
        {
            Add(main, Ui.Wav("s1", 1), Ui.Wav("s2", 2), Ui.Wav("s3", 3));
            SortableBindingList<TrackScheduleNote> day = Day(main);
            day[1].startTimeOfTrack = At(300);
            day[2].startTimeOfTrack = At(540);
            day[2].trackIsLocked = true;
            Select(Grid(main), 1, 2);
            Menu(main, "toolStripMenuItemRecalculateSelected");
            // Only selected rows that are unlocked move: s2 follows s1 at 0 + 1000 + 1000 = 2000
            // ms, while locked s3 keeps its 540 s.
            Assert.Equal(new[] { 0.0, 2000.0, 540000.0 }, day.Select(note => Ms(note.startTimeOfTrack)));

            day[1].startTimeOfTrack = At(600);
            Select(Grid(main), 0);
            Menu(main, "toolStripMenuItemRecalculateSelected");
            // A first row selected alone is set back from its next row: 600 s minus its 1 s length
            // and the 1 s gap gives 598000 ms.
            Assert.Equal(598000.0, Ms(day[0].startTimeOfTrack));
        });
    }

    [Fact]
    public void EditRow_RefusesABadStartTimeAndAHeaderClickSorts()
    {
        Ui.Run(main =>
        {
            DragDropAbleDataGridView grid = Grid(main);
            Add(main, Ui.Wav("e1", 1), Ui.Wav("e2", 1));
            grid.CurrentCell = grid["startTimeOfTrack", 1];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "abc";
            Assert.Equal(new[] { "Задано пустое или недопустимое значение" }, Ui.Answer(() => grid.EndEdit()));
            // The refused edit leaves the earlier start of 2000 ms in place.
            Assert.Equal(2000.0, Ms(Day(main)[1].startTimeOfTrack));

            DataGridViewCellMouseEventArgs click = new DataGridViewCellMouseEventArgs(grid.Columns["trackName"].Index, -1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            // Clicking the same header twice sorts ascending and then descending through
            // SortableBindingList.
            Ui.Call(grid, "OnColumnHeaderMouseClick", click);
            Assert.Equal(new[] { "e1", "e2" }, Names(main));
            Ui.Call(grid, "OnColumnHeaderMouseClick", click);
            Assert.Equal(new[] { "e2", "e1" }, Names(main));
        });
    }

    [Fact]
    public void Mouse_ARowHeaderMakesItsRowCurrentAndARightClickKeepsTheSelection()
    {
        Ui.Run(main =>
        {
            DragDropAbleDataGridView grid = Grid(main);
            string third = Ui.Wav("h3", 1);
            Add(main, Ui.Wav("h1", 1), Ui.Wav("h2", 1), third);
            Day(main)[2].volume = 30;
            Press(grid, MouseButtons.Left, -1, 2);
            // A left press on row 2's header makes it both the current row and the only selected
            // one.
            Assert.Equal(new[] { 2, 2 }, new[] { grid.CurrentRow.Index, grid.SelectedRows.Cast<DataGridViewRow>().Single().Index });
            TrackBar volume = Ui.Get<TrackBar>(main, "trackBarVolume");
            // The slider shows the row's 0..100 volume scaled to its own range: 30 maps to 30 *
            // Maximum / 100.
            Assert.Equal(30 * volume.Maximum / 100, volume.Value);
            Ui.Click(main, "Старт");
            Assert.Equal(third, main.playerTrack.FileName);

            Select(grid, 0, 1, 2);
            // Right presses on a cell and on a row header inside the selection keep all three rows
            // selected, so the menu acts on all of them; copy and paste then gives 3 + 3 = 6 rows.
            Press(grid, MouseButtons.Right, 1, 1);
            Press(grid, MouseButtons.Right, -1, 0);
            Assert.Equal(3, grid.SelectedRows.Count);
            Menu(main, "toolStripMenuItemCopy");
            Menu(main, "toolStripMenuItemPaste");
            Assert.Equal(6, Day(main).Count);
        });
    }

    [Fact]
    public void VolumeSlider_SetsTheSelectedRowsAndThePlayingTrack()
    {
        Ui.Run(main =>
        {
            Add(main, Ui.Wav("v1", 3), Ui.Wav("v2", 1), Ui.Wav("v3", 1));
            Play(main, 0);
            Select(Grid(main), 0, 2);
            TrackBar volume = Ui.Get<TrackBar>(main, "trackBarVolume");
            volume.Value = 40;
            Ui.Call(volume, "OnScroll", EventArgs.Empty);
            // The slider writes its value to every selected row, while unselected v2 keeps its
            // default of 100.
            Assert.Equal(new byte[] { 40, 100, 40 }, Day(main).Select(note => note.volume));
            // The player gets ten times the slider value, so 40 becomes 400.
            Assert.Equal(400, main.playerTrack.VolumeAll);
        });
    }

    [Fact]
    public void PreMelodies_EditedInTheirListAndSetOnTheSelectedRows()
    {
        Ui.Run(main =>
        {
            Add(main, Ui.Wav("song", 2));
            string pre = Ui.Wav("pre", 1);
            string playing = null;
            int[] volumes = null;
            // Handlers go to dialogs in opening order: first the list editor, then the file picker
            // opened by its Add button, which is answered with the pre file.
            Ui.Answer(() => Ui.Click(main, "Редактировать список"), form =>
            {
                Ui.Click(form, "Добавить");
                TrackBar slider = Ui.Get<TrackBar>(form, "trackBarVolume");
                slider.Value = 50;
                Ui.Call(slider, "OnScroll", EventArgs.Empty);
                Ui.Click(form, "Старт");
                // Playing from the list editor uses the main window's player.
                playing = main.playerTrack.FileName;
                ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(form, "contextMenuStripDataGridView");
                foreach (string item in new[] { "toolStripMenuItemCopy", "toolStripMenuItemPaste" })
                    Ui.Call(form, "contextMenuStripDataGridView_ItemClicked", menu, new ToolStripItemClickedEventArgs(menu.Items[item]));
                // the current row changes with two rows selected: the slider follows it and writes nothing
                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridViewPrewMelody");
                SortableBindingList<TrackScheduleNote> list = (SortableBindingList<TrackScheduleNote>)grid.DataSource;
                grid.CurrentCell = grid[0, 1];
                list[1].volume = 80;
                Select(grid, 0, 1);
                Ui.Call(form, "dataGridViewPrewMelody_CurrentCellChanged", grid, EventArgs.Empty);
                volumes = list.Select(note => (int)note.volume).Concat(new[] { slider.Value }).ToArray();
                Ui.Click(form, "OK");
            }, Ui.Pick(pre));
            Assert.Equal(pre, playing);
            // The combo holds a no-melody entry at index 0 and then one entry per list row, so
            // both copies of pre appear.
            Assert.Equal(new[] { 50, 80, 80 }, volumes);
            ComboBox combo = Ui.Get<ComboBox>(main, "comboBoxListOfPrewMelody");
            Assert.Equal(new[] { "Отсутствует", "pre", "pre" }, combo.Items.Cast<string>());

            Select(Grid(main), 0);
            combo.SelectedIndex = 1;
            Ui.Call(main, "comboBoxListOfPrewMelody_SelectionChangeCommitted", combo, EventArgs.Empty);
            TrackScheduleNote note = Day(main)[0];
            // Choosing a melody copies its name, path and volume into the selected row and adds
            // its length to the total: 2000 + 1000 = 3000 ms.
            Assert.Equal(new object[] { "pre", pre, (byte)50, 3000.0 }, new object[] { note.prewMelodyName, note.prewMelodyPath, note.prewMelodyVolume, Ms(note.totalDurationOfTrack) });
            combo.SelectedIndex = 0;
            Ui.Call(main, "comboBoxListOfPrewMelody_SelectionChangeCommitted", combo, EventArgs.Empty);
            // Index 0 empties the melody name, and the total falls back to the track's own 2000
            // ms.
            Assert.Equal(new object[] { "", 2000.0 }, new object[] { note.prewMelodyName, Ms(note.totalDurationOfTrack) });
        });
    }

    [Fact]
    public void PreMelodies_RemovingTheRowBeforeTheLastLeavesTheOthers()
    {
        Ui.Run(main =>
        {
            Exception thrown = null;
            string[] left = null;
            Ui.Answer(() => Ui.Click(main, "Редактировать список"), form =>
            {
                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridViewPrewMelody");
                // The same add routine fills the melody dialog's grid when that grid is given as
                // the target.
                main.AddTracksFiles(0, new[] { Ui.Wav("a1", 1), Ui.Wav("a2", 1), Ui.Wav("a3", 1) }, grid);
                Press(grid, MouseButtons.Left, -1, 1);
                // The exception is caught so that the assert outside the dialog can report it.
                try { Ui.Click(form, "Удалить"); }
                catch (Exception e) { thrown = e; }
                left = grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[0].Value).ToArray();
                Ui.Click(form, "OK");
            }, Ui.Yes);
            Assert.Null(thrown);
            Assert.Equal(new[] { "a1", "a3" }, left);
        });
    }

    [Fact]
    public void Play_PreMelodyFirstThenTheTrackWithPauseResumeAndStop()
    {
        Ui.Run(main =>
        {
            string intro = Ui.Wav("intro", 0.5), song = Ui.Wav("song", 3);
            Add(main, song);
            TrackScheduleNote note = Day(main)[0];
            note.prewMelodyPath = intro;
            Play(main, 0);
            Player player = main.playerTrack;
            // The note's pre-melody is loaded before the track, and the note is marked as playing
            // from the start.
            Assert.Equal(intro, player.FileName);
            Assert.True(note.trackIsPlaying);
            // The switch to the track comes after the 0.5 s intro ends, so the test waits for it.
            Assert.True(Ui.Until(() => player.FileName == song));
            Assert.True(player.IsPlaying);

            Ui.Click(main, "Пауза");
            ulong position = player.CurrentPosition;
            // Pumping lets time pass; an unchanged position shows that pause halts playback.
            Ui.Pump(300);
            Assert.True(player.IsPaused);
            Assert.Equal(position, player.CurrentPosition);
            Ui.Click(main, "Старт");
            // Start while paused resumes the same file instead of going back to the pre-melody.
            Assert.Equal(new object[] { song, true, false }, new object[] { player.FileName, player.IsPlaying, player.IsPaused });
            Ui.Click(main, "Стоп");
            // Stop rewinds to position 0 and clears the note's playing mark.
            Assert.Equal(new object[] { false, 0UL, false }, new object[] { player.IsPlaying, player.CurrentPosition, note.trackIsPlaying });
        });
    }

    [Fact]
    public void Play_AnotherTrackDuringAPreMelodyStartsWithItsOwnPreMelody()
    {
        Ui.Run(main =>
        {
            string introA = Ui.Wav("introA", 3), introB = Ui.Wav("introB", 2), songB = Ui.Wav("songB", 2);
            Add(main, Ui.Wav("songA", 2), songB);
            Day(main)[0].prewMelodyPath = introA;
            Day(main)[1].prewMelodyPath = introB;
            Play(main, 0);
            Ui.Pump(200);
            Play(main, 1);
            // Starting B 200 ms into A's 3 s intro has to switch to B's own intro, neither keeping
            // A's intro nor jumping straight to B.
            Ui.Pump(500);
            Assert.Equal(introB, main.playerTrack.FileName);
            Assert.True(Ui.Until(() => main.playerTrack.FileName == songB));
        });
    }

    [Fact]
    public void AddTracks_KeepThePausedTrackWhereItWas()
    {
        Ui.Run(main =>
        {
            string song = Ui.Wav("long", 5);
            Add(main, song);
            Play(main, 0);
            Ui.Pump(500);
            Ui.Click(main, "Пауза");
            ulong position = main.playerTrack.CurrentPosition;
            // Adding rows must not disturb the paused player: it keeps the same file, stays paused
            // and holds the same position.
            Add(main, Ui.Wav("more", 1));
            Assert.Equal(new object[] { song, true, position }, new object[] { main.playerTrack.FileName, main.playerTrack.IsPaused, main.playerTrack.CurrentPosition });
        });
    }

    [Fact]
    public void Warnings_ListMissingFilesAndCollisionsAndColourTheRows()
    {
        Ui.Run(main =>
        {
            string gone = Ui.Wav("gone", 1);
            Add(main, Ui.Wav("w1", 5), Ui.Wav("w2", 1), gone);
            File.Delete(gone);
            // A start at 3 s falls inside w1's 0..5 s play, which counts as a conflict on w1's
            // row.
            Day(main)[1].startTimeOfTrack = At(3);
            TabControl tabs = Ui.Get<TabControl>(main, "tabControlWeekDays");
            // Switching tabs away and back is what triggers the warning check here.
            tabs.SelectedIndex = (today + 1) % 7;
            tabs.SelectedIndex = today;
            string text = Ui.Get<RichTextBox>(main, "richTextBoxWarnings").Text;
            Assert.Contains("Ошибка в таблице \"" + DayName(main, today) + "\" - файл " + gone + " не найден", text);
            Assert.Contains("Конфликт в таблице \"" + DayName(main, today) + "\" - файл w2 прервет воспроизведение файла w1,", text);
            Assert.Equal(new[] { true, false, false }, Day(main).Select(note => note.trackIsConflicted));
            Assert.Equal(new[] { true, true, false }, Day(main).Select(note => note.trackIsExist));
            Grid(main).Refresh();
            // After a refresh, the conflicted row is painted yellow and the row with a missing
            // file red.
            Assert.Equal(new[] { Color.Yellow, Color.Red }, new[] { 0, 2 }.Select(row => Grid(main).Rows[row].DefaultCellStyle.BackColor));
        });
    }

    [Fact]
    public void DayState_ActiveBoxAndALockedDayKeepsItsStartTimes()
    {
        Ui.Run(main =>
        {
            int other = (today + 1) % 7;
            Ui.Get<TabControl>(main, "tabControlWeekDays").SelectedIndex = other;
            CheckBox active = Ui.Get<CheckBox>(main, "checkBoxEnableScheduleForDayOfWeek");
            Assert.Equal(DayName(main, other) + " - активно", active.Text);
            active.Checked = false;
            // Unchecking the box clears isActive for the day shown, and the box's label names that
            // day.
            Assert.False(Week(main)[other].isActive);

            DragDropAbleDataGridView grid = Grid(main);
            Add(main, Ui.Wav("l1", 1), Ui.Wav("l2", 1));
            Day(main)[1].startTimeOfTrack = At(420);
            // Double-clicking the header of column 0 toggles the day's lock, first on and later
            // off.
            HeaderDoubleClick(grid, 0);
            Assert.True(Week(main)[other].isLocked);
            // A locked day still has to paint without throwing.
            Paint(grid);
            Select(grid, 1);
            Ui.Call(grid, "OnDragDrop", Drag(grid, new DataObject(grid.Rows[1])));
            // While the day is locked, a row move keeps hand-set start times; after unlocking, the
            // same move recalculates 420 s back to 2000 ms.
            Assert.Equal(420000.0, Ms(Day(main)[1].startTimeOfTrack));
            HeaderDoubleClick(grid, 0);
            Ui.Call(grid, "OnDragDrop", Drag(grid, new DataObject(grid.Rows[1])));
            Assert.Equal(2000.0, Ms(Day(main)[1].startTimeOfTrack));
            Assert.False(grid.AlternatingRowsDefaultCellStyle.BackColor.IsEmpty);
        });
    }

    [Fact]
    public void Scheduler_StaysStoppedWithoutTheProtectionKey()
    {
        Ui.Run(main =>
        {
            Add(main, Ui.Wav("due", 1));
            // A start one second from now on today's table; 2.5 s of pumping covers it, yet
            // nothing plays and the tray icon stays the window's own.
            Day(main)[0].startTimeOfTrack = DateTime.MinValue.Add(DateTime.Now.TimeOfDay).AddSeconds(1);
            Ui.Pump(2500);
            Assert.Null(main.playerTrack.FileName);
            Assert.Same(main.Icon, Ui.Get<NotifyIcon>(main, "notifyIcon_TrayIcon").Icon);
        });
    }

    [Fact]
    public void Alarm_LoopsUntilPressedAgainBlocksPlayingAndNeedsATrack()
    {
        Ui.Run(main =>
        {
            Add(main, Ui.Wav("track", 1));
            string alarm = Ui.Wav("siren", 0.3);
            main.alarmTrackPath = alarm;
            Ui.Click(main, "Авария");
            Ui.Pump(800);
            // While the alarm runs, starting a track is refused: the player still holds the 0.3 s
            // siren after 800 ms, so it has looped.
            Play(main, 0);
            Assert.Equal(new object[] { alarm, true }, new object[] { main.playerTrack.FileName, main.playerTrack.IsPlaying });
            Ui.Click(main, "Авария");
            // A second press stops the alarm and unloads the player.
            Assert.Null(main.playerTrack.FileName);

            main.alarmTrackPath = "";
            // With an empty alarm path, the button refuses with a message.
            Assert.Equal(new[] { "Не выбран трек для кнопки \"Авария\"" }, Ui.Answer(() => Ui.Click(main, "Авария")));
        });
    }

    [Fact]
    public void Broadcast_UnmutesTheLineSilencesThePlayerAndTheSliderKeepsTheBalance()
    {
        // Without a saved device and line, the button only reports that none is assigned.
        Ui.Run(main => Assert.Equal(new[] { "Не назначено устройство для этой функции" }, Ui.Answer(() => Ui.Click(main, "Трансляция"))));
        Mixer mixer = new Mixers().Playback;
        mixer.DeviceId = 1;
        MixerLine line = mixer.UserLines[2];
        // The device and line ids go into the user's app registry before the window starts, so
        // that start-up picks them up.
        Application.UserAppDataRegistry.SetValue("deviceId", 1);
        Application.UserAppDataRegistry.SetValue("selectedLineId", (int)line.Id);
        MainForm main = Ui.Start();
        try
        {
            Assert.Same(line, main.selectedLine);
            main.playerTrack.VolumeAll = 700;
            Ui.Click(main, "Трансляция");
            // Broadcast on unmutes the line and silences the player; broadcast off mutes the line
            // and restores the player's 700.
            Assert.Equal(new object[] { false, 0 }, new object[] { line.Mute, main.playerTrack.VolumeAll });
            Ui.Click(main, "Трансляция");
            Assert.Equal(new object[] { true, 700 }, new object[] { line.Mute, main.playerTrack.VolumeAll });

            TrackBar mic = Ui.Get<TrackBar>(main, "trackBarMicLevel");
            line.Channel = Channel.Left;
            line.Volume = 40000;
            line.Channel = Channel.Right;
            // Channel selects which side Volume reads and writes; the slider follows the larger
            // side, 40000.
            line.Volume = 20000;
            Assert.True(Ui.Until(() => mic.Value == 40000));
            mic.Value = 30000;
            line.Channel = Channel.Left;
            int left = line.Volume;
            line.Channel = Channel.Right;
            // Setting the slider scales both sides and keeps their ratio: left 40000 becomes
            // 30000, and right stays at half of it, 15000.
            Assert.Equal(new[] { 30000, 15000 }, new[] { left, line.Volume });
        }
        finally { Ui.Exit(main); }
    }

    [Fact]
    public void Settings_OpenOnlyWithThePassword()
    {
        Ui.Run(main =>
        {
            Action click = () => Ui.Click(main, "Настройки");
            // A wrong password ends in an error and no settings window, while Cancel ends without
            // a message.
            Assert.Equal(new[] { "Введите пароль", "Неверный пароль" }, Ui.Answer(click, Ui.Fill("OK", "1")));
            Assert.Equal(new[] { "Введите пароль" }, Ui.Answer(click, Ui.Fill("Отмена")));
            // The change dialog first gets mismatched entries, which raise the mismatch error and
            // keep it open, and then matching ones that set the new password.
            Assert.Equal(new[] { "Введите пароль", "Настройки", "Сменить пароль", "Пароли не совпадают" }, Ui.Answer(click, Ui.Fill("OK", "12345"),
                settings => { Ui.Click(settings, "Сменить пароль"); Ui.Click(settings, "Отмена"); },
                change => { Ui.Fill("OK", "a", "b")(change); Ui.Fill("OK", "new", "new")(change); }));
            // After the change, the old password is refused.
            Assert.Equal(new[] { "Введите пароль", "Неверный пароль" }, Ui.Answer(click, Ui.Fill("OK", "12345")));
            // Matching empty entries set an empty password.
            Assert.Equal(new[] { "Введите пароль", "Настройки", "Сменить пароль" }, Ui.Answer(click, Ui.Fill("OK", "new"),
                settings => { Ui.Click(settings, "Сменить пароль"); Ui.Click(settings, "Отмена"); }, Ui.Fill("OK", "", "")));
            // With an empty password, the settings open with no prompt at all.
            Assert.Equal(new[] { "Настройки" }, Ui.Answer(click));
        });
    }

    [Fact]
    public void Settings_ChooseDeviceLineAlarmTrackAndAutostartThenApply()
    {
        Ui.Run(main =>
        {
            string alarm = Ui.Wav("bell", 1);
            Point at = Point.Empty;
            bool apart = true, onDefault = true;
            Mixer mixer = new Mixers().Playback;
            mixer.DeviceId = 1;
            // Id of the third user line of device 1, which the dialog's third check box selects
            // and which must end up in the registry.
            int third = (int)mixer.UserLines[2].Id;
            // a device saved earlier and gone since: the dialog opens on Default
            main.mMixers.Playback.DeviceId = 2;
            Action<Form> devices = dialog =>
            {
                // Checks that every combo box and button sits below the lowest check box, both
                // before and after the device change lays the dialog out again.
                Func<bool> below = () => Ui.Controls(dialog).Where(c => c is ComboBox || c is Button).All(c => c.Top >= Ui.Controls(dialog).OfType<CheckBox>().Max(box => box.Bottom));
                ComboBox combo = Ui.Controls(dialog).OfType<ComboBox>().Single();
                apart &= below();
                onDefault &= combo.SelectedIndex == 0;
                combo.SelectedIndex = 2;
                apart &= below();
                CheckBox box = Ui.Controls(dialog).OfType<CheckBox>().ElementAt(2);
                box.Checked = true;
                // Setting Checked does not raise a click, so OnClick is called by hand.
                Ui.Call(box, "OnClick", EventArgs.Empty);
                Ui.Click(dialog, "OK");
            };
            // the dialog opened twice: the line chosen the first time keeps its Id
            List<string> seen = Ui.Answer(() => Ui.Click(main, "Настройки"), Ui.Fill("OK", "12345"), settings =>
            {
                at = settings.Location;
                Ui.Click(settings, "Выбрать устройство для оповещения");
                Ui.Click(settings, "Выбрать устройство для оповещения");
                Ui.Click(settings, "Выбрать трек для кнопки \"Авария\"");
                Ui.Controls(settings).OfType<CheckBox>().Single().Checked = true;
                Ui.Click(settings, "Применить и сохранить");
            }, devices, warning => warning.Close(), devices, warning => warning.Close(), Ui.Pick(alarm));
            // Handlers matched dialogs in opening order: password, settings, device dialog,
            // warning, device dialog, warning, alarm-track picker; the warning text must be among
            // the strings returned.
            Assert.Contains("Необходимо заново сделать выбор устройства", seen);
            // The settings window opens 30 pixels right of and below the main window.
            Assert.Equal(new Point(main.Left + 30, main.Top + 30), at);
            Assert.True(apart);
            Assert.True(onDefault);
            Assert.Same(mixer.UserLines[2], main.selectedLine);
            // After apply, the chosen line is left muted.
            Assert.True(main.selectedLine.Mute);
            Assert.Equal(alarm, main.alarmTrackPath);
            RegistryKey reg = Application.UserAppDataRegistry;
            Assert.Equal(new object[] { 1, third }, new[] { reg.GetValue("deviceId"), reg.GetValue("selectedLineId") });
            RegistryKey run = Registry.LocalMachine.OpenSubKey(RunKey, true);
            // The autostart box writes the executable path under the product name in the machine
            // Run key; the test removes it so that later starts are not hidden.
            Assert.Equal(Application.ExecutablePath, run.GetValue(Product));
            run.DeleteValue(Product);
        });
    }

    [Fact]
    public void Autostart_ValueUnderTheProductNameStartsHiddenInTheTray()
    {
        RegistryKey run = Registry.LocalMachine.CreateSubKey(RunKey);
        // Written before the window is built, so that start-up sees it.
        run.SetValue(Product, "Week_Scheduler.exe");
        try
        {
            MainForm main = new MainForm();
            main.Show();
            Ui.Pump(300);
            Assert.Equal(main.Text, Product);
            // Show was called, yet the window ends up hidden in the tray.
            Assert.False(main.Visible);
            Ui.Exit(main);
        }
        finally { run.DeleteValue(Product); }
    }

    [Fact]
    public void Settings_SaveTheScheduleToAFileAndLoadItBack()
    {
        Ui.Run(main =>
        {
            string file = Path.Combine(Ui.Folder, "schedule.app");
            File.Delete(file);
            Add(main, Ui.Wav("kept", 1));
            Ui.Answer(() => Ui.Click(main, "Настройки"), Ui.Fill("OK", "12345"), settings => Ui.Click(settings, "Сохранить расписание"), Ui.Pick(file));
            Assert.True(File.Exists(file));
            // Saving to this path is expected to fail with a message that names it.
            string failed = Path.Combine("/proc", "schedule.app");
            Assert.Contains(Ui.Answer(() => Ui.Click(main, "Настройки"), Ui.Fill("OK", "12345"), settings => Ui.Click(settings, "Сохранить расписание"), Ui.Pick(failed)), text => text.Contains(failed));
            // Clearing today's list first shows that the load restores it from the file.
            Day(main).Clear();
            Ui.Answer(() => Ui.Click(main, "Настройки"), Ui.Fill("OK", "12345"), settings => Ui.Click(settings, "Загрузить расписание"), Ui.Pick(file));
            Assert.Equal(new[] { "kept" }, Names(main));
        });
    }

    [Fact]
    public void Schedule_SavedAtExitAndLoadedAtStartWithTheRegistrySettings()
    {
        Mixer mixer = new Mixers().Playback;
        MixerLine line = mixer.UserLines[1];
        MainForm main = Ui.NewMain();
        // Written after this window was created, so it takes effect only at the next start within
        // the test.
        Application.UserAppDataRegistry.SetValue("selectedLineId", (int)line.Id);
        string alarm = Ui.Wav("horn", 1), pre = Ui.Wav("pre", 1);
        int other = (today + 3) % 7;
        try
        {
            Add(main, Ui.Wav("p1", 1), Ui.Wav("p2", 2));
            Day(main)[1].prewMelodyPath = pre;
            // A note added straight to the window's melody list, to be saved at exit and read back
            // at the next start.
            Ui.Get<SortableBindingList<TrackScheduleNote>>(main, "prewMelodies").Add(new TrackScheduleNote { trackName = "pre", trackPath = pre });
            Week(main)[other].isActive = false;
            Week(main)[other].isLocked = true;
            Week(main)[today].isLocked = true;
            Ui.Get<CheckBox>(main, "checkBoxDisableSheduller").Checked = true;
            Ui.Exit(main);
            main = Ui.Start();
            // Painting the reloaded grid must not throw.
            Paint(Grid(main));
            Assert.Equal(new[] { "p1", "p2" }, Names(main));
            // The pre-melody path set on the second row survives the save, and the first row's
            // stays null.
            Assert.Equal(new[] { null, pre }, Day(main).Select(note => note.prewMelodyPath));
            Assert.Equal(new[] { 0.0, 2000.0 }, Day(main).Select(note => Ms(note.startTimeOfTrack)));
            Assert.Equal("pre", Ui.Get<SortableBindingList<TrackScheduleNote>>(main, "prewMelodies").Single().trackName);
            Assert.Equal(new[] { false, true, true }, new[] { Week(main)[other].isActive, Week(main)[other].isLocked, Week(main)[today].isLocked });
            Assert.True(Ui.Get<CheckBox>(main, "checkBoxDisableSheduller").Checked);

            Assert.Same(line, main.selectedLine);
            Ui.Get<TrackBar>(main, "trackBarMicLevel").Value = 12345;
            main.alarmTrackPath = alarm;
            Ui.Exit(main);
            main = Ui.Start();
            // The slider level and alarm path come back after a second restart, and the schedule
            // is still there.
            Assert.Equal(new object[] { 12345, alarm }, new object[] { Ui.Get<TrackBar>(main, "trackBarMicLevel").Value, main.alarmTrackPath });
            Assert.Equal(new[] { "p1", "p2" }, Names(main));
        }
        finally { Ui.Exit(main); }
    }

    [Fact]
    public void Tray_HidesTheWindowShowsItOnDoubleClickAndExitsFromItsMenu()
    {
        MainForm main = Ui.NewMain();
        try
        {
            NotifyIcon tray = Ui.Get<NotifyIcon>(main, "notifyIcon_TrayIcon");
            Ui.Click(main, "Свернуть в системный трей");
            Assert.False(main.Visible);
            Ui.Call(tray, "OnDoubleClick", EventArgs.Empty);
            Assert.True(main.Visible);
            main.Close();
            // Closing the window only hides it; it stays alive in the tray.
            Assert.Equal(new[] { false, false }, new[] { main.Visible, main.IsDisposed });
            // The third tray item ends the window for real and writes the settings file to the
            // start-up folder.
            tray.ContextMenuStrip.Items[2].PerformClick();
            Assert.True(main.IsDisposed);
            Assert.True(File.Exists(Path.Combine(Application.StartupPath, MainForm.setFile)));
        }
        finally { Ui.Exit(main); }
    }
}
