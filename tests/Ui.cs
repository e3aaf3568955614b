using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Week_Scheduler;

// Drives the program's forms from a test: private members, the message loop, and the modal
// dialogs that open while an action runs.
static class Ui
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static T Get<T>(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
            if (field != null)
                return (T)field.GetValue(target);
            PropertyInfo property = type.GetProperty(name, Any | BindingFlags.DeclaredOnly);
            if (property != null)
                return (T)property.GetValue(target);
        }
        throw new MissingMemberException(name);
    }

    public static object Call(object target, string name, params object[] args)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                try { return method.Invoke(target, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            }
        }
        throw new MissingMethodException(name);
    }

    public static void Pump(int milliseconds)
    {
        Until(() => false, milliseconds);
    }

    public static bool Until(Func<bool> condition, int milliseconds = 5000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (!condition() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return condition();
    }

    // Runs the action; each modal form that opens meanwhile goes to the next answer, or is closed
    // when none is left. Returns the texts of the message boxes, the titles of other forms and the
    // messages of answers that threw.
    public static List<string> Answer(Action action, params Action<Form>[] answers)
    {
        List<string> seen = new List<string>();
        HashSet<Form> handled = new HashSet<Form>();
        Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 100;
        timer.Tick += (sender, e) =>
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !handled.Contains(f));
            if (form == null)
                return;
            handled.Add(form);
            FieldInfo text = form.GetType().GetField("msgbox_text", Any);
            seen.Add(text != null ? (string)text.GetValue(form) : form.Text);
            Action<Form> answer = queue.Count > 0 ? queue.Dequeue() : f => f.Close();
            // an answer that throws closes its form, so the test fails instead of waiting on it
            form.BeginInvoke((MethodInvoker)(() =>
            {
                try { answer(form); }
                catch (Exception e) { seen.Add(e.Message); form.Close(); }
            }));
        };
        timer.Start();
        try { action(); }
        finally { timer.Stop(); timer.Dispose(); }
        return seen;
    }

    public static Action<Form> Yes = form => form.DialogResult = DialogResult.Yes;

    // Answers a file dialog with the path
    public static Action<Form> Pick(string path)
    {
        return form =>
        {
            Controls(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ((Button)form.AcceptButton).PerformClick();
        };
    }

    // Answers a form by filling its text boxes in order and clicking the named button
    public static Action<Form> Fill(string button, params string[] texts)
    {
        return form =>
        {
            TextBox[] boxes = Controls(form).OfType<TextBox>().OrderBy(box => box.TabIndex).ToArray();
            for (int i = 0; i < texts.Length; i++)
                boxes[i].Text = texts[i];
            Click(form, button);
        };
    }

    public static void Click(Control parent, string text)
    {
        Controls(parent).OfType<Button>().First(b => b.Text == text).PerformClick();
    }

    public static IEnumerable<Control> Controls(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control grandChild in Controls(child))
                yield return grandChild;
        }
    }

    // Short sound files that the tests make
    public static string Folder = Path.Combine(Path.GetTempPath(), "week_scheduler_tests");

    public static string Wav(string name, double seconds)
    {
        const int rate = 8000;
        int size = (int)(seconds * rate);
        Directory.CreateDirectory(Folder);
        string path = Path.Combine(Folder, name + ".wav");
        using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + size);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(rate);
            writer.Write(rate);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(size);
            writer.Write(new byte[size]);
        }
        return path;
    }

    // MPEG-1 layer III, 128 kbit/s, 44.1 kHz: 417-byte frames of 1152 samples
    public static string Mp3(string name, int frames)
    {
        byte[] frame = new byte[417];
        frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90;
        Directory.CreateDirectory(Folder);
        string path = Path.Combine(Folder, name + ".mp3");
        using (FileStream stream = File.Create(path))
            for (int i = 0; i < frames; i++)
                stream.Write(frame, 0, frame.Length);
        return path;
    }

    // A new main window over a fresh AppData.app and registry, as at a first start
    public static MainForm NewMain()
    {
        File.Delete(Path.Combine(Application.StartupPath, MainForm.setFile));
        RegistryKey reg = Application.UserAppDataRegistry;
        foreach (string name in reg.GetValueNames())
            reg.DeleteValue(name);
        return Start();
    }

    // Shown even where the program is set to start hidden on this machine
    public static MainForm Start()
    {
        MainForm main = new MainForm();
        main.Show();
        Pump(100);
        main.Show();
        return main;
    }

    public static void Exit(MainForm main)
    {
        if (!main.IsDisposed)
            main.closeMainForm = true;
        Pump(50);
    }

    // A test body over a new main window, closed at the end
    public static void Run(Action<MainForm> body)
    {
        MainForm main = NewMain();
        try { body(main); }
        finally { Exit(main); }
    }
}
