/*
 * A demo host that puts the three display controls on one form and feeds them everything they need
 * from code. It gives them solid-colour bitmaps, label and tooltip texts, and two made-up level
 * curves, then writes each event they raise to the console. The file control's three lists are all
 * filled from the same command-line paths. A tab event from that control enables the list it names
 * and refills the file area, so switching tabs always shows the same paths.
 */
namespace Example
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using BasicDisplayControl;
    using GraphDisplayControl;
    using NCommon;
    using PlayerControl;

    /// <summary>
    /// The host's part for the three controls: one form that gives them plain images, texts and
    /// graph data, lists the files named on the command line, and prints every event they raise.
    /// </summary>
    public class HostForm : Form
    {
        /// <summary>
        /// Only graph and files get a Location in the constructor, so basic stays at the default
        /// (0, 0) and its 123-pixel background ends just above graph at y 125.
        /// </summary>
        private CtrlDisplayBasic basic = new CtrlDisplayBasic();
        private CtrlDisplayGraph graph = new CtrlDisplayGraph();
        private LessonFilesControl files = new LessonFilesControl();
        /// <summary>
        /// These are the arguments exactly as given. With no arguments every list stays empty.
        /// </summary>
        private string[] paths;

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for drag and drop, which AllowDrop on
        /// the file control turns on below.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new HostForm(args));
        }

        public HostForm(string[] paths)
        {
            this.paths = paths;
            this.Text = "Controls example";
            // At 345 pixels high, the client area leaves 95 pixels for the file control placed at
            // y 250.
            this.ClientSize = new Size(360, 345);
            this.graph.Location = new Point(0, 125);
            this.files.Location = new Point(0, 250);
            this.Controls.AddRange(new Control[] { this.basic, this.graph, this.files });

            // The background passes only its first image. Each marker passes three colours and
            // null for the fourth.
            this.basic.SetControlImage(DBControlType.BackgroundImage, Plain(325, 123, Color.Lavender), null, null, null);
            this.basic.SetControlImage(DBControlType.TabulatorLeft, Plain(6, 16, Color.Green), Plain(6, 16, Color.Lime), Plain(6, 16, Color.DarkGreen), null);
            this.basic.SetControlImage(DBControlType.TabulatorRight, Plain(6, 16, Color.Red), Plain(6, 16, Color.Salmon), Plain(6, 16, Color.DarkRed), null);
            this.basic.SetControlImage(DBControlType.CurPosUpper, Plain(10, 10, Color.Blue), Plain(10, 10, Color.SkyBlue), Plain(10, 10, Color.Navy), null);
            this.basic.SetControlImage(DBControlType.CurPosLower, Plain(10, 10, Color.Blue), Plain(10, 10, Color.Orange), Plain(10, 10, Color.Navy), null);
            this.basic.SeekEnabled = true;
            this.basic.SetControlProperty(DBControlType.TabulatorLeft, DBControlProperty.Show);
            this.basic.SetControlProperty(DBControlType.TabulatorRight, DBControlProperty.Show);
            // The time label starts as the text "00:00" and matches the graph's starting time
            // below.
            this.basic.SetControlProperty(DBControlType.CurrentTimeLabel, DBControlProperty.CurrentTime, "00:00");
            this.basic.SetControlProperty(DBControlType.PersonalActivityLabel, DBControlProperty.Text, "Me");
            this.basic.SetControlProperty(DBControlType.PersonalActivityLabel, DBControlProperty.Show);
            this.basic.SetControlProperty(DBControlType.CurPosUpper, DBControlProperty.Tooltip, "Program position");
            this.basic.SetControlProperty(DBControlType.CurPosLower, DBControlProperty.Tooltip, "Student position");
            this.basic.SetControlProperty(DBControlType.TabulatorLeft, DBControlProperty.Tooltip, "Start mark");
            this.basic.SetControlProperty(DBControlType.TabulatorRight, DBControlProperty.Tooltip, "End mark");
            this.basic.EventDisplayBasic += (s, e) => Console.WriteLine("basic {0} {1} {2}", e.Event, e.Control, e.Parameter);

            this.graph.SetProperty(DGControlProperty.BackgroundImage, Plain(325, 123, Color.Lavender), null, null, null);
            this.graph.SetProperty(DGControlProperty.CursorUpper, Plain(6, 10, Color.Blue), Plain(6, 10, Color.SkyBlue), Plain(6, 10, Color.Navy), null);
            this.graph.SetProperty(DGControlProperty.CursorLower, Plain(6, 10, Color.Blue), Plain(6, 10, Color.SkyBlue), Plain(6, 10, Color.Navy), null);
            this.graph.SeekEnabled = true;
            // The student curve uses 0.6 of the program's loudness, so its peak is 9600 against
            // the program's 16000.
            this.graph.SetProperty(DGControlProperty.GraphDataProgram, Envelope(1.0));
            this.graph.SetProperty(DGControlProperty.GraphDataStudent, Envelope(0.6));
            this.graph.SetProperty(DGControlProperty.CurrentPositionGraph, 0);
            this.graph.SetProperty(DGControlProperty.CurrentTime, "00:00");
            // The two figures are read back from the graph each time an event arrives. They are
            // not part of the event args.
            this.graph.EventDisplayGraph += (s, e) => Console.WriteLine("graph {0} {1} moved {2} ms, up {3} ms", e.Event, e.Control,
                this.graph.GetProperty(DGControlType.CurrentPositionSliderMouseMovedBoth),
                this.graph.GetProperty(DGControlType.CurrentPositionSliderMouseUpBoth));

            this.files.SetProperty(LFControlType.MyFilesText, "My files");
            this.files.SetProperty(LFControlType.SessionFilesText, "Session files");
            this.files.SetProperty(LFControlType.HandoutFilesText, "Handouts");
            this.files.SetProperty(LFControlType.MyFilesTooltip, "Your recordings");
            this.files.SetProperty(LFControlType.SessionFilesTooltip, "Files of this session");
            this.files.SetProperty(LFControlType.HandoutFilesTooltip, "Handouts from the teacher");
            this.files.SetProperty(LFControlType.HandoutFilesSaveAs, "Save as...");
            this.files.SetProperty(LFControlType.HandoutFilesReplaceFile, "already exists. Replace it?");
            this.files.SetProperty(LFControlType.HandoutFileSaveFailed, "The file could not be saved:");
            // All three tabs get the same four 16 by 14 images, differing only in colour.
            foreach (LFControlType tab in new[] { LFControlType.MyFilesImages, LFControlType.SessionFilesImages, LFControlType.HandoutFilesImages })
            {
                this.files.SetProperty(tab, Plain(16, 14, Color.SteelBlue), Plain(16, 14, Color.LightBlue), Plain(16, 14, Color.Navy), Plain(16, 14, Color.Gray));
            }
            // The images leave the session and handout tabs disabled until a session has files.
            this.files.SetCommand(LFCommandType.EnableSessionFiles);
            this.files.SetCommand(LFCommandType.EnableHandoutFiles);
            // This lets files be dragged onto the list. It relies on the STAThread attribute on
            // Main.
            this.files.AllowDrop = true;
            this.files.EventLessonFiles += this.files_EventLessonFiles;
            // The form opens on the My files list, filled once before it is shown.
            this.ShowFiles(LFFileListDirectory.MyFiles);
        }

        /// <summary>
        /// Every event is logged, and a null FileNames prints as an empty list. Only the three tab
        /// events change anything: each enables its own list and refills the area from paths.
        /// </summary>
        private void files_EventLessonFiles(object sender, LessonFilesEventArgs e)
        {
            Console.WriteLine("files {0} [{1}] selected {2}", e.Event,
                e.FileNames == null ? "" : string.Join(", ", e.FileNames), this.files.SelectedFile);
            switch (e.Event)
            {
                case EventTypeLessonFile.MyFiles:
                    this.files.SetCommand(LFCommandType.EnableMyFiles);
                    this.ShowFiles(LFFileListDirectory.MyFiles);
                    break;
                case EventTypeLessonFile.SessionFiles:
                    this.files.SetCommand(LFCommandType.EnableSessionFiles);
                    this.ShowFiles(LFFileListDirectory.SessionFiles);
                    break;
                case EventTypeLessonFile.HandoutFiles:
                    this.files.SetCommand(LFCommandType.EnableHandoutFiles);
                    this.ShowFiles(LFFileListDirectory.HandoutFiles);
                    break;
            }
        }

        /// <summary>
        /// The list type is set first, and the area is cleared before the paths are added. Without
        /// the clear, each tab click would add the paths again on top of the old ones.
        /// </summary>
        private void ShowFiles(LFFileListDirectory list)
        {
            this.files.ListType = list;
            this.files.SetCommand(LFCommandType.ClearFileArea);
            foreach (string path in this.paths)
            {
                this.files.AddFileArea(path);
            }
        }

        /// <summary>
        /// Returns a new bitmap filled with one colour. Only the Graphics is disposed here; the
        /// bitmap goes to the control that receives it.
        /// </summary>
        private static Bitmap Plain(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            return bitmap;
        }

        /// <summary>
        /// 60 s of a tone's levels, ten a second, rising to the middle and falling again.
        /// </summary>
        private static TGraphData Envelope(double loudness)
        {
            TGraphData data = new TGraphData();
            data.iPeriod = 60000;
            data.iData = new short[600];
            for (int i = 0; i < data.iData.Length; i++)
            {
                // With 600 samples over 60000 ms, each sample covers 100 ms. For loudness 1.0, i =
                // 0 gives 0, i = 150 gives about 11314, and i = 300 gives the peak of 16000. For
                // the cast to short to hold, 16000 times loudness must stay at or below 32767, so
                // loudness can go up to about 2.04.
                data.iData[i] = (short) (16000 * loudness * Math.Sin(Math.PI * i / data.iData.Length));
            }
            return data;
        }
    }
}
