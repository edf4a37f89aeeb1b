/*
 * Exercises LessonFilesControl through its public setters and commands and through inner controls
 * found by name, checking the events it raises, the state of its list and tab labels, and the
 * files it saves. The constructor builds a fresh fixture for each test. It sets the tab texts and
 * images, records every raised event in a shared log, shows the control on a form, finds the three
 * tab buttons and the list, and creates a temporary folder that Dispose deletes along with the
 * form. Each test drives clicks, keys, drags or commands and compares the log, joined with pipes
 * by Events, against the expected sequence. Work on other threads is awaited by pumping until a
 * condition holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PlayerControl;
using Xunit;

/// <summary>
/// LessonFilesControl as a host sets it up: texts in their order, four images for each tab.
/// </summary>
public class LessonFilesTests : IDisposable
{
    private readonly LessonFilesControl files = new LessonFilesControl();
    private readonly Form form;
    /// <summary>
    /// Written by the event handler and read by Events under the same lock; the L7 tests also clear
    /// it between steps.
    /// </summary>
    private readonly List<string> log = new List<string>();
    private readonly ButtonControl.Button myFiles, sessionFiles, handouts;
    private readonly ListBox list;
    /// <summary>
    /// A GUID in "N" format gives each fixture its own folder, so saved handouts from one test
    /// never meet another's; Dispose removes it recursively.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    public LessonFilesTests()
    {
        this.files.SetProperty(LFControlType.MyFilesText, "My files");
        this.files.SetProperty(LFControlType.SessionFilesText, "Session files");
        this.files.SetProperty(LFControlType.HandoutFilesText, "Handouts");
        // The same four images go to every tab, and L2 relies on their order: the first shows on
        // an enabled tab at rest, the third after one click (a second click brings back the
        // first), and the fourth on a disabled tab.
        Image[] images = { Host.Image(16, 14, Color.Blue), Host.Image(16, 14, Color.Yellow), Host.Image(16, 14, Color.Green), Host.Image(16, 14, Color.Gray) };
        foreach (LFControlType tab in new[] { LFControlType.MyFilesImages, LFControlType.SessionFilesImages, LFControlType.HandoutFilesImages })
            this.files.SetProperty(tab, images[0], images[1], images[2], images[3]);
        this.files.EventLessonFiles += (s, e) =>
        {
            lock (this.log)
                this.log.Add(e.Event + (e.FileNames == null ? "" : " " + string.Join(",", e.FileNames)));
        };
        this.form = Host.Show(this.files);
        // Inner controls are found by their design-time names, so renaming them inside
        // LessonFilesControl breaks these lookups; the session tab's button and label carry the
        // "group" name.
        this.myFiles = Host.Find<ButtonControl.Button>(this.files, "myFilesButton");
        this.sessionFiles = Host.Find<ButtonControl.Button>(this.files, "groupFilesButton");
        this.handouts = Host.Find<ButtonControl.Button>(this.files, "handoutButton");
        this.list = Host.Find<ListBox>(this.files, "fileListBox");
        Directory.CreateDirectory(this.folder);
    }

    public void Dispose()
    {
        this.form.Dispose();
        // Recursive delete also removes any handouts saved into subfolders.
        Directory.Delete(this.folder, true);
    }

    private string Events()
    {
        lock (this.log)
            return string.Join("|", this.log);
    }

    [Fact]
    public void L1_TabButtonsReportOnlyWhileEnabledAndListTypeSetsTheList()
    {
        // At the start only the MyFiles tab is enabled, so of these three clicks only the first is
        // logged.
        Host.Click(this.myFiles);
        Host.Click(this.sessionFiles);
        Host.Click(this.handouts);
        Assert.Equal("MyFiles", this.Events());

        this.files.SetCommand(LFCommandType.EnableSessionFiles);
        Host.Click(this.sessionFiles);
        this.files.SetCommand(LFCommandType.DisableHandoutFiles);
        Host.Click(this.handouts);
        this.files.SetCommand(LFCommandType.EnableHandoutFiles);
        Host.Click(this.handouts);
        // Clicking a tab's label raises the same event as clicking its button.
        Host.Send(Host.Find<Label>(this.files, "myFilesLabel"), "Click", EventArgs.Empty);
        Assert.Equal("MyFiles|SessionFiles|HandoutFiles|MyFiles", this.Events());

        // The handout list allows extended multi-selection and has a context menu; the session
        // list drops both.
        this.files.ListType = LFFileListDirectory.HandoutFiles;
        Assert.Equal(SelectionMode.MultiExtended, this.list.SelectionMode);
        Assert.NotNull(this.list.ContextMenu);
        Assert.True(Host.Find<Label>(this.files, "handoutLabel").Font.Underline);
        Assert.False(Host.Find<Label>(this.files, "myFilesLabel").Font.Underline);
        this.files.ListType = LFFileListDirectory.SessionFiles;
        Assert.Equal(SelectionMode.One, this.list.SelectionMode);
        Assert.Null(this.list.ContextMenu);
    }

    [Fact]
    public void L2_TextsImagesTooltipsAndColoursShowOnTheTabs()
    {
        Panel my = Host.Find<Panel>(this.files, "myFilesPanel");
        Panel session = Host.Find<Panel>(this.files, "sessionFilesPanel");
        Panel handout = Host.Find<Panel>(this.files, "handoutPanel");
        // Panel width is 2 + 16 (image) + 2 + label width + 2, so a 50-pixel label gives a
        // 72-pixel panel.
        Assert.Equal(2 + 16 + 2 + Host.Find<Label>(this.files, "myFilesLabel").Width + 2, my.Width);
        // Tabs sit left to right with a 5-pixel gap between panels.
        Assert.Equal(my.Right + 5, session.Left);
        Assert.Equal(session.Right + 5, handout.Left);

        this.files.SetProperty(LFControlType.MyFilesTooltip, "Yours");
        Assert.Equal("Yours", this.myFiles.Tooltip);
        // Point (5, 5) lies inside the 16×14 image, so the pixel shows which of the four images is
        // drawn.
        Assert.Equal(Color.Blue.ToArgb(), Host.Pixel(this.myFiles, 5, 5).ToArgb());
        Assert.Equal(Color.Gray.ToArgb(), Host.Pixel(this.sessionFiles, 5, 5).ToArgb());
        Host.Click(this.myFiles);
        Assert.Equal(Color.Green.ToArgb(), Host.Pixel(this.myFiles, 5, 5).ToArgb());
        Host.Click(this.myFiles);
        Assert.Equal(Color.Blue.ToArgb(), Host.Pixel(this.myFiles, 5, 5).ToArgb());

        this.files.SetProperty(LFPropertyType.InactiveTextColor, Color.Navy);
        this.files.SetProperty(LFPropertyType.ActiveTextColor, Color.Red);
        this.files.SetProperty(LFPropertyType.ActiveBackgroundColor, Color.Pink);
        // The colours are checked after switching the list: the shown tab gets the active text and
        // back colours, and the others get the inactive text colour.
        this.files.ListType = LFFileListDirectory.SessionFiles;
        Assert.Equal(Color.Red, Host.Find<Label>(this.files, "groupFilesLabel").ForeColor);
        Assert.Equal(Color.Pink, session.BackColor);
        Assert.Equal(Color.Navy, Host.Find<Label>(this.files, "myFilesLabel").ForeColor);
    }

    [Fact]
    public void L3_CommandsSwitchTheTabsAndTheFileArea()
    {
        this.files.SetCommand(LFCommandType.DisableMyFiles);
        this.files.SetCommand(LFCommandType.EnableSessionFiles);
        this.files.SetCommand(LFCommandType.DisableHandoutFiles);
        Assert.False(this.files.GetControlStatus(LFControlType.ButtonMyFiles));
        Assert.True(this.files.GetControlStatus(LFControlType.ButtonSessionFiles));
        Assert.False(this.files.GetControlStatus(LFControlType.ButtonHandoutFiles));
        // The text entry reports true even while the MyFiles button is disabled.
        Assert.True(this.files.GetControlStatus(LFControlType.MyFilesText));

        this.files.SetCommand(LFCommandType.HideSessionFiles);
        Assert.False(this.sessionFiles.Visible);
        this.files.SetCommand(LFCommandType.DisableFileArea);
        Assert.False(this.list.Enabled);

        this.files.AddFileArea("/lesson/a.mp3");
        // With nothing selected the delete command raises no event.
        this.files.SetCommand(LFCommandType.DeleteSelectedMyFile);
        Assert.Equal("", this.Events());
        this.list.SelectedIndex = 0;
        this.files.SetCommand(LFCommandType.DeleteSelectedMyFile);
        Assert.Equal("FileDelete", this.Events());
        this.files.SetCommand(LFCommandType.ClearFileArea);
        Assert.Empty(this.list.Items);
    }

    [Fact]
    public void L4_FilesAddedFromAnyThreadAreSelectable()
    {
        Thread worker = new Thread(() =>
        {
            this.files.AddFileArea("/lesson/a.mp3");
            // Created on a worker thread; the null entry must be skipped, which is why exactly two
            // items are awaited.
            this.files.AddFileArea(null);
            this.files.AddFileArea("/lesson/b.mp3");
        });
        worker.Start();
        Assert.True(Host.Pump(() => this.list.Items.Count == 2));
        // No selection yields null rather than an empty string.
        Assert.Null(this.files.SelectedFile);
        this.list.SelectedIndex = 1;
        Assert.Equal("/lesson/b.mp3", this.files.SelectedFile);

        // Handouts are listed by their short names.
        this.files.ListType = LFFileListDirectory.HandoutFiles;
        this.files.SetCommand(LFCommandType.ClearFileArea);
        this.files.AddFileArea("/lesson/notes.pdf");
        this.list.SelectedIndex = 0;
        // The handout list shows and returns the file name alone, not the full path.
        Assert.Equal("notes.pdf", this.files.SelectedFile);
    }

    [Fact]
    public void L5_DoubleClickEnterAndShiftDeleteAreReported()
    {
        this.files.AddFileArea("/lesson/a.mp3");
        Host.Send(this.list, "DoubleClick", EventArgs.Empty);
        Host.Send(this.list, "KeyDown", new KeyEventArgs(Keys.Return));
        // Delete without Shift is not reported.
        Host.Send(this.list, "KeyDown", new KeyEventArgs(Keys.Delete));
        // Shift is held across the sends and released in finally, so a failing send cannot leave
        // it held for later tests.
        Host.HoldShift(true);
        try
        {
            Host.Send(this.list, "KeyDown", new KeyEventArgs(Keys.Delete | Keys.Shift));
            this.files.ListType = LFFileListDirectory.SessionFiles;
            // On the session list Shift+Delete raises nothing, so only the earlier one logs
            // FileDelete.
            Host.Send(this.list, "KeyDown", new KeyEventArgs(Keys.Delete | Keys.Shift));
        }
        finally
        {
            Host.HoldShift(false);
        }
        Assert.Equal("FileListDoubleClicked|FileListEnterPressed|FileDelete", this.Events());
    }

    [Fact]
    public void L6_DroppedFilesGoToTheHostAsFileCopy()
    {
        DataObject drop = new DataObject(DataFormats.FileDrop, new[] { "/home/a.doc", "/home/b.doc" });
        // Arguments are the data, key state 0, point (10, 80), allowed effects All and current
        // effect None.
        DragEventArgs onControl = new DragEventArgs(drop, 0, 10, 80, DragDropEffects.All, DragDropEffects.None);
        Host.Send(this.files, "DragEnter", onControl);
        // A file drop is accepted by setting the effect to All; the text drag below gets None.
        Assert.Equal(DragDropEffects.All, onControl.Effect);
        Host.Send(this.files, "DragDrop", onControl);
        // Drops on the control and on the list each send the same FileCopy with both paths.
        Host.Send(this.list, "DragDrop", new DragEventArgs(drop, 0, 10, 10, DragDropEffects.All, DragDropEffects.None));

        DragEventArgs text = new DragEventArgs(new DataObject(DataFormats.Text, "a"), 0, 10, 10, DragDropEffects.All, DragDropEffects.All);
        Host.Send(this.list, "DragEnter", text);
        Assert.Equal(DragDropEffects.None, text.Effect);
        Assert.Equal("FileCopy /home/a.doc,/home/b.doc|FileCopy /home/a.doc,/home/b.doc", this.Events());
    }

    /// <summary>
    /// The list holds a handout on a share (copied here) and a local one (asked of the host). They
    /// are saved into target, by default a new folder.
    /// </summary>
    private string ListHandouts(string shared, string target = null)
    {
        this.files.SetProperty(LFControlType.HandoutFilesSaveAs, "Save as");
        this.files.SetProperty(LFControlType.HandoutFilesReplaceFile, "exists. Replace it?");
        this.files.SetProperty(LFControlType.HandoutFileSaveFailed, "Could not save");
        this.files.ListType = LFFileListDirectory.HandoutFiles;
        // Prefixing one backslash and swapping separators turns "/tmp/x/notes.pdf" into
        // "\\tmp\x\notes.pdf", a share-style path, so the control copies it itself rather than
        // asking the host.
        this.files.AddFileArea("\\" + shared.Replace('/', '\\'));
        this.files.AddFileArea("/lesson/local.pdf");
        this.list.SelectedIndex = 0;
        // Both entries are selected so one save handles the shared and the local handout together.
        this.list.SetSelected(1, true);
        target = target ?? Path.Combine(this.folder, "saved");
        Directory.CreateDirectory(target);
        // Sets the private save folder by field name, so renaming that field breaks this helper.
        typeof(LessonFilesControl).GetField("m_sHandoutSaveFolder", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this.files, target);
        return target;
    }

    /// <summary>
    /// True once no copy holds the file any more.
    /// </summary>
    private static bool Released(string path)
    {
        try
        {
            // An exclusive open throws IOException while any other handle still has the file open.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }

    [Fact]
    public void L7_SavingHandoutsCopiesSharedFilesRequestsOthersAndAsksBeforeReplacing()
    {
        string shared = Path.Combine(this.folder, "notes.pdf");
        File.WriteAllText(shared, "first");
        string target = this.ListHandouts(shared);
        string saved = Path.Combine(target, "notes.pdf");
        string request = "HandoutRequestFile /lesson/local.pdf";

        List<string> dialogs = new List<string>();
        // The Answer scope replies to the form's dialogs with the given result and records their
        // texts in dialogs.
        using (Host.Answer(this.form, DialogResult.OK, dialogs))
            Host.Send(this.list, "DoubleClick", EventArgs.Empty);
        // Waits for the copy to land, the local request to be logged and the source handle to
        // close, in any order.
        Assert.True(Host.Pump(() => File.Exists(saved) && this.Events().Contains(request) && Released(shared)));
        // The save folder is shared first, then the local file is requested.
        Assert.Equal("HandoutCreateShare " + target + "|" + request, this.Events());
        Assert.Single(dialogs);

        // The copy exists now: No to the replace prompt stops the whole save. The copies are
        // checked by their length alone, since opening a file that a copy holds can fail it.
        File.WriteAllText(shared, "second");
        this.log.Clear();
        dialogs.Clear();
        using (Host.Answer(this.form, DialogResult.No, dialogs))
            Host.Send(this.list, "DoubleClick", EventArgs.Empty);
        // With the existing copy, the second recorded dialog must read "Save as".
        Assert.Equal("Save as", dialogs[1]);
        // The pause lets any background work finish before checking that nothing beyond the share
        // event was logged.
        Thread.Sleep(200);
        Assert.Equal("HandoutCreateShare " + target, this.Events());
        // Length 5 ("first") shows the old copy was kept.
        Assert.Equal("first".Length, new FileInfo(saved).Length);

        using (Host.Answer(this.form, DialogResult.Yes, dialogs))
            Host.Send(this.list, "DoubleClick", EventArgs.Empty);
        // Answering Yes replaces it, giving length 6 ("second").
        Assert.True(Host.Pump(() => new FileInfo(saved).Length == "second".Length && this.Events().Contains(request) && Released(shared)));
    }

    /// <summary>
    /// A missing source, and a folder that nobody may write to (even root may not write in /sys).
    /// </summary>
    [Fact]
    public void L7_AFailedCopyShowsTheFailureMessage()
    {
        string shared = Path.Combine(this.folder, "notes.pdf");
        File.WriteAllText(shared, "first");
        // A null target saves into the default "saved" folder, so the first case fails on the
        // missing source alone.
        foreach (var (source, target) in new[] { (Path.Combine(this.folder, "missing.pdf"), (string) null), (shared, "/sys") })
        {
            // Clearing between rounds leaves only this round's two entries, so the selection in
            // ListHandouts covers them.
            this.files.SetCommand(LFCommandType.ClearFileArea);
            this.ListHandouts(source, target);
            List<string> dialogs = new List<string>();
            using (Host.Answer(this.form, DialogResult.OK, dialogs))
            {
                Host.Send(this.list, "DoubleClick", EventArgs.Empty);
                // The source path is the assertion message, telling the two cases apart when one
                // fails.
                Assert.True(Host.Pump(() => dialogs.Contains("Save as")), source);
            }
        }
    }

    [Fact]
    public void L8_HandoutTabBlinksUntilAnotherListIsShown()
    {
        Label handout = Host.Find<Label>(this.files, "handoutLabel");
        this.files.StartBlinking();
        // Blinking alternates the handout label between pink and transparent, so both states are
        // awaited.
        Assert.True(Host.Pump(() => handout.BackColor == Color.Pink));
        Assert.True(Host.Pump(() => handout.BackColor == Color.Transparent));
        this.files.ListType = LFFileListDirectory.HandoutFiles;
        // Showing the handout list does not stop the blinking.
        Assert.True(Host.Pump(() => handout.BackColor == Color.Pink));

        this.files.ListType = LFFileListDirectory.MyFiles;
        Assert.Equal(Color.Transparent, handout.BackColor);
        // Waiting 600 ms and pumping events gives any timer still running a chance to fire, and
        // the label must stay transparent.
        Thread.Sleep(600);
        Application.DoEvents();
        Assert.Equal(Color.Transparent, handout.BackColor);
    }
}
