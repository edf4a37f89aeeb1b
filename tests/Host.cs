using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the host's part for the tests: shows a control on a form, hands it plain images, and sends
/// mouse, key and drop input to its child controls as Windows Forms delivers them.
/// </summary>
static class Host
{
    public static Form Show(Control control)
    {
        Form form = new Form();
        form.ClientSize = new Size(400, 200);
        form.Controls.Add(control);
        form.Show();
        return form;
    }

    public static Bitmap Image(int width, int height, Color color)
    {
        Bitmap bitmap = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(color);
        }
        return bitmap;
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T) parent.Controls.Find(name, true)[0];
    }

    /// <summary>
    /// Calls a protected On... handler of the control, the way a real message reaches it.
    /// </summary>
    public static void Send(Control control, string handler, EventArgs args)
    {
        control.GetType().GetMethod("On" + handler, BindingFlags.Instance | BindingFlags.NonPublic, null,
            new Type[] { args.GetType() }, null).Invoke(control, new object[] { args });
    }

    public static void Mouse(Control control, string handler, MouseButtons button, int x, int clicks = 1)
    {
        Send(control, handler, new MouseEventArgs(button, clicks, x, 1, 0));
    }

    public static void Click(Control control, int x = 2)
    {
        Mouse(control, "MouseDown", MouseButtons.Left, x);
        Mouse(control, "MouseUp", MouseButtons.Left, x);
    }

    public static void Drag(Control control, int fromX, int toX)
    {
        Mouse(control, "MouseDown", MouseButtons.Left, fromX);
        Mouse(control, "MouseMove", MouseButtons.Left, toX);
        Mouse(control, "MouseUp", MouseButtons.Left, toX);
    }

    /// <summary>
    /// Holds Shift down for Control.ModifierKeys, which Mono's X11 keyboard reads from its key table.
    /// </summary>
    public static void HoldShift(bool down)
    {
        Assembly forms = typeof(Form).Assembly;
        object keyboard = forms.GetType("System.Windows.Forms.XplatUIX11")
            .GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        byte[] keys = (byte[]) keyboard.GetType()
            .GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
        keys[(int) Keys.ShiftKey] = (byte) (down ? 0x80 : 0);
    }

    /// <summary>
    /// Runs the message loop until done is true or five seconds have passed.
    /// </summary>
    public static bool Pump(Func<bool> done)
    {
        DateTime until = DateTime.Now.AddSeconds(5);
        while (!done() && DateTime.Now < until)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return done();
    }

    /// <summary>
    /// Answers each dialog that opens (a modal one on this thread too, since a timer ticks inside
    /// its loop): a message box with the answer given, any other with OK. Lists their captions.
    /// </summary>
    public static System.Windows.Forms.Timer Answer(Form host, DialogResult answer, List<string> captions)
    {
        List<Form> answered = new List<Form>();
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += (s, e) =>
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
            {
                if (dialog != host && dialog.IsHandleCreated && !answered.Contains(dialog))
                {
                    answered.Add(dialog);
                    lock (captions)
                        captions.Add(dialog.Text);
                    DialogResult result = dialog.GetType().Name == "MessageBoxForm" ? answer : DialogResult.OK;
                    dialog.BeginInvoke(new Action(() => dialog.DialogResult = result));
                }
            }
        };
        timer.Start();
        return timer;
    }

    /// <summary>
    /// The colour that the control paints at (x, y).
    /// </summary>
    public static Color Pixel(Control control, int x, int y)
    {
        using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
        {
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap.GetPixel(x, y);
        }
    }
}
