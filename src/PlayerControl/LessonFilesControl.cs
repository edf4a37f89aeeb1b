/*
 * A WinForms user control shows one file list that can be switched between three sources: my
 * files, session files and handout files. Each source has a panel holding an image button and a
 * label. The host configures the control through the SetProperty overloads, fills and manages the
 * list through ListType, AddFileArea and SetCommand, and receives clicks, key presses and file
 * drops as EventLessonFiles notifications. For handout files, the control asks for a destination
 * folder itself and queues copies on thread-pool threads. Files on UNC paths are copied directly,
 * and other files are requested from the host through the same event.
 */
namespace PlayerControl
{
    using System;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class LessonFilesControl : UserControl
    {
        /// <summary>
        /// Chooses which colour pair setFocus applies. The ListType setter applies Inactive to the
        /// outgoing tab and Active to the incoming one.
        /// </summary>
        private enum focusChangeType
        {
            Active,
            Inactive
        }

        private Label groupFilesLabel;
        private Label myFilesLabel;
        private ButtonControl.Button groupFilesButton;
        private ButtonControl.Button myFilesButton;
        /// <summary>
        /// The four text colours start as black on transparent in the constructor. They are
        /// replaced through SetProperty(LFPropertyType, ...), and setFocus reads them every time it
        /// restyles a tab.
        /// </summary>
        private Color activeText;
        private Color inactiveText;
        private Color activeTextBg;
        private Color inactiveTextBg;
        /// <summary>
        /// The list currently shown. setFocus uses it to pick the panel to restyle, and AddFileArea
        /// uses it to decide whether to store a plain string or a DragDropFile.
        /// </summary>
        private LFFileListDirectory fileListType;
        private const int MYFILESBUTTON_X = 2;
        /// <summary>
        /// The three margins below size and place the panels in SetProperty(LFControlType, string).
        /// Panel width = 2 + button width + 2 + label width + 2. A 16-pixel button with a 45-pixel
        /// label gives a width of 67.
        /// </summary>
        private const int BUTTON_TEXT_MARGIN = 2;
        private const int TEXT_BUTTON_MARGIN = 5;
        private const int TEXT_PANEL_MARGIN = 2;
        /// <summary>
        /// The horizontal gap between neighbouring panels. A my-files panel at X 8 with width 67
        /// puts the session panel at 8 + 67 + 5 = 80.
        /// </summary>
        private const int MYFILES_SESSIONFILES_MARGIN = 5;
        private ListBox fileListBox;
        private ToolTip toolTip1;
        private Panel myFilesPanel;
        private Panel sessionFilesPanel;
        private Panel handoutPanel;
        private ButtonControl.Button handoutButton;
        private Label handoutLabel;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Attached to the list box only while ListType is HandoutFiles. It holds menuItem once
        /// SetProperty receives HandoutFilesSaveAs.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();
        private System.Windows.Forms.Timer blinkerTimer;

        public event MyLessonFilesEventHandler EventLessonFiles;

        /// <summary>
        /// Prompt texts supplied by SetProperty. They stay null until set, and string concatenation
        /// in the dialogs treats null as empty text.
        /// </summary>
        private string replaceText;
        private string saveAsText;
        private string saveFailedText;
        private System.Windows.Forms.MenuItem menuItem;
        /// <summary>
        /// Remembers the folder last chosen in ShowHandoutFileSaveDialog, so the folder browser
        /// opens there the next time.
        /// </summary>
        private string m_sHandoutSaveFolder = "";
        /// <summary>
        /// The default folder-browser description, replaced by LessonFilesHandoutSaveDescription.
        /// </summary>
        private string lessonFilesHandoutSaveDescriptionText = "Select destination folder where to copy selected homework files";

        public LessonFilesControl()
        {
            // Must run first, because every later line touches controls created there.
            this.InitializeComponent();

            // The colours must be set before ListType is assigned below, because that setter calls
            // setFocus, which reads them.
            this.activeText = System.Drawing.Color.Black;
            this.inactiveText = System.Drawing.Color.Black;
            this.activeTextBg = System.Drawing.Color.Transparent;
            this.inactiveTextBg = System.Drawing.Color.Transparent;

            this.SetStyle(ControlStyles.DoubleBuffer |
                                ControlStyles.UserPaint |
                                ControlStyles.AllPaintingInWmPaint |
                                ControlStyles.SupportsTransparentBackColor,
                                true);
            BackColor = Color.Transparent;
            myFilesLabel.BackColor = Color.Transparent;
            groupFilesLabel.BackColor = Color.Transparent;
            handoutLabel.BackColor = Color.Transparent;

            // Assigning ListType selects single-item selection and no context menu. It also calls
            // StopBlinking, which sets the handout label background to transparent.
            this.ListType = LFFileListDirectory.MyFiles;

            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.LessonFilesControl_DragEnter);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.LessonFilesControl_DragDrop);
            // The list box has AllowDrop set in InitializeComponent, so dropped files reach
            // fileListBox_DragDrop as well as the control's own handlers.
            fileListBox.KeyDown += new KeyEventHandler(this.fileListBox_KeyDown);
            fileListBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.fileListBox_DragEnter);
            fileListBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.fileListBox_DragDrop);
            // Created without text. SetProperty with HandoutFilesSaveAs gives it its caption and
            // places it in the context menu.
            menuItem = new System.Windows.Forms.MenuItem();
            menuItem.Click += new EventHandler(this.menuItem_Click);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1 and, once StartBlinking has created it, blinkerTimer.
            // Disposing the container releases both.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: a 359×70 list box above three panels at Y 70, each with a 16×14
        /// button and a label. SetProperty later recomputes the panel widths and X positions from
        /// the label texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupFilesLabel = new System.Windows.Forms.Label();
            this.myFilesLabel = new System.Windows.Forms.Label();
            this.groupFilesButton = new ButtonControl.Button();
            this.myFilesButton = new ButtonControl.Button();
            this.fileListBox = new System.Windows.Forms.ListBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.myFilesPanel = new System.Windows.Forms.Panel();
            this.sessionFilesPanel = new System.Windows.Forms.Panel();
            this.handoutPanel = new System.Windows.Forms.Panel();
            this.handoutButton = new ButtonControl.Button();
            this.handoutLabel = new System.Windows.Forms.Label();
            this.myFilesPanel.SuspendLayout();
            this.sessionFilesPanel.SuspendLayout();
            this.handoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupFilesLabel
            // 
            this.groupFilesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupFilesLabel.ForeColor = System.Drawing.Color.Black;
            this.groupFilesLabel.Location = new System.Drawing.Point(20, 2);
            this.groupFilesLabel.Name = "groupFilesLabel";
            this.groupFilesLabel.Size = new System.Drawing.Size(64, 14);
            this.groupFilesLabel.TabIndex = 12;
            this.groupFilesLabel.Click += new System.EventHandler(this.groupFilesLabel_Click);
            // 
            // myFilesLabel
            // 
            this.myFilesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.myFilesLabel.ForeColor = System.Drawing.Color.Black;
            this.myFilesLabel.Location = new System.Drawing.Point(20, 2);
            this.myFilesLabel.Name = "myFilesLabel";
            this.myFilesLabel.Size = new System.Drawing.Size(45, 14);
            this.myFilesLabel.TabIndex = 11;
            this.myFilesLabel.Click += new System.EventHandler(this.myFilesLabel_Click);
            // 
            // groupFilesButton
            // 
            this.groupFilesButton.ButtonImage = null;
            this.groupFilesButton.ButtonText = "";
            this.groupFilesButton.Location = new System.Drawing.Point(2, 2);
            this.groupFilesButton.Name = "groupFilesButton";
            this.groupFilesButton.Size = new System.Drawing.Size(16, 14);
            this.groupFilesButton.Enabled = true;
            this.groupFilesButton.TabIndex = 9;
            this.groupFilesButton.Tooltip = "";
            this.groupFilesButton.Visible = true;
            this.groupFilesButton.EventButton += new ButtonControl.MyEventHandler(this.groupFilesButton_EventButton);
            // 
            // myFilesButton
            // 
            this.myFilesButton.ButtonImage = null;
            this.myFilesButton.ButtonText = "";
            this.myFilesButton.Location = new System.Drawing.Point(2, 2);
            this.myFilesButton.Name = "myFilesButton";
            this.myFilesButton.Size = new System.Drawing.Size(16, 14);
            this.myFilesButton.Enabled = true;
            this.myFilesButton.TabIndex = 10;
            this.myFilesButton.Tooltip = "";
            this.myFilesButton.Visible = true;
            this.myFilesButton.EventButton += new ButtonControl.MyEventHandler(this.myFilesButton_EventButton);
            // 
            // fileListBox
            // 
            this.fileListBox.AllowDrop = true;
            this.fileListBox.BackColor = System.Drawing.Color.White;
            this.fileListBox.Location = new System.Drawing.Point(0, 0);
            this.fileListBox.Name = "fileListBox";
            this.fileListBox.Size = new System.Drawing.Size(359, 70);
            this.fileListBox.TabIndex = 13;
            this.fileListBox.DoubleClick += new System.EventHandler(this.fileListBox_DoubleClick);
            // 
            // myFilesPanel
            // 
            this.myFilesPanel.Controls.Add(this.myFilesButton);
            this.myFilesPanel.Controls.Add(this.myFilesLabel);
            this.myFilesPanel.Location = new System.Drawing.Point(8, 70);
            this.myFilesPanel.Name = "myFilesPanel";
            this.myFilesPanel.Size = new System.Drawing.Size(64, 19);
            this.myFilesPanel.TabIndex = 14;
            // 
            // sessionFilesPanel
            // 
            this.sessionFilesPanel.Controls.Add(this.groupFilesButton);
            this.sessionFilesPanel.Controls.Add(this.groupFilesLabel);
            this.sessionFilesPanel.Location = new System.Drawing.Point(79, 70);
            this.sessionFilesPanel.Name = "sessionFilesPanel";
            this.sessionFilesPanel.Size = new System.Drawing.Size(84, 19);
            this.sessionFilesPanel.TabIndex = 15;
            // 
            // handoutPanel
            // 
            this.handoutPanel.Controls.Add(this.handoutButton);
            this.handoutPanel.Controls.Add(this.handoutLabel);
            this.handoutPanel.Location = new System.Drawing.Point(178, 70);
            this.handoutPanel.Name = "handoutPanel";
            this.handoutPanel.Size = new System.Drawing.Size(84, 19);
            this.handoutPanel.TabIndex = 15;
            // 
            // handoutButton
            // 
            this.handoutButton.ButtonImage = null;
            this.handoutButton.ButtonText = "";
            this.handoutButton.Location = new System.Drawing.Point(2, 2);
            this.handoutButton.Name = "handoutButton";
            this.handoutButton.Size = new System.Drawing.Size(16, 14);
            this.handoutButton.Enabled = true;
            this.handoutButton.TabIndex = 9;
            this.handoutButton.Tooltip = "";
            this.handoutButton.Visible = true;
            this.handoutButton.EventButton += new ButtonControl.MyEventHandler(this.handoutButton_EventButton);
            // 
            // handoutLabel
            // 
            this.handoutLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.handoutLabel.ForeColor = System.Drawing.Color.Black;
            this.handoutLabel.Location = new System.Drawing.Point(20, 2);
            this.handoutLabel.Name = "handoutLabel";
            this.handoutLabel.Size = new System.Drawing.Size(64, 14);
            this.handoutLabel.TabIndex = 12;
            this.handoutLabel.Click += new System.EventHandler(this.handoutLabel_Click);
            // 
            // LessonFilesControl
            // 
            this.Controls.Add(this.myFilesPanel);
            this.Controls.Add(this.fileListBox);
            this.Controls.Add(this.handoutPanel);
            this.Controls.Add(this.sessionFilesPanel);
            this.Name = "LessonFilesControl";
            this.Size = new System.Drawing.Size(359, 91);
            this.myFilesPanel.ResumeLayout(false);
            this.sessionFilesPanel.ResumeLayout(false);
            this.handoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Changing the list does not clear the items. The caller is expected to issue
        /// ClearFileArea and refill the list through AddFileArea.
        /// </summary>
        public LFFileListDirectory ListType
        {
            get { return this.fileListType; }
            set
            {
                // Restyles the tab of the previous list as inactive before fileListType changes.
                // After the assignment, setFocus can no longer reach that tab.
                this.setFocus(focusChangeType.Inactive);
                this.fileListType = value;

                switch (value)
                {
                    case LFFileListDirectory.MyFiles:
                    case LFFileListDirectory.SessionFiles:
                        // MyFiles and SessionFiles do not have a context menu
                        this.fileListBox.ContextMenu = null;
                        // Only one item can be selected here. Handout files allow extended
                        // multi-selection, so several files can be saved in one pass of
                        // ShowHandoutFileSaveDialog.
                        this.fileListBox.SelectionMode = SelectionMode.One;

                        // stop blinker
                        this.StopBlinking();
                        break;
                    // Switching to handout files leaves any running blink going. Only the other
                    // two list types stop it.
                    case LFFileListDirectory.HandoutFiles:
                        this.fileListBox.ContextMenu = contextMenu;
                        this.fileListBox.SelectionMode = SelectionMode.MultiExtended;
                        break;
                }
                this.setFocus(focusChangeType.Active);
            }
        }

        /// <summary>
        /// Label texts use AutoSize, so each label measures itself as soon as its text is set. Each
        /// panel is then sized from that width.
        /// </summary>
        public void SetProperty(LFControlType control, string text)
        {
            switch (control)
            {
                case LFControlType.HandoutFilesText:
                    this.handoutLabel.AutoSize = true;
                    this.handoutLabel.Text = text;
                    // Positions the panel from the session panel's current width. SessionFilesText
                    // must therefore be set before HandoutFilesText, or the handout panel keeps a
                    // stale X.
                    this.handoutPanel.Location = new Point(this.sessionFilesPanel.Location.X + this.sessionFilesPanel.Size.Width + MYFILES_SESSIONFILES_MARGIN, this.handoutPanel.Location.Y);
                    this.handoutPanel.Size = new Size(TEXT_PANEL_MARGIN + this.handoutButton.Size.Width
                                                   + BUTTON_TEXT_MARGIN + this.handoutLabel.Size.Width 
                                                   + TEXT_PANEL_MARGIN, 
                                                   this.handoutPanel.Size.Height);
                    break;
                case LFControlType.MyFilesText:
                    this.myFilesLabel.AutoSize = true;
                    this.myFilesLabel.Text = text;
                    // The my-files panel keeps its X and only grows or shrinks. The session and
                    // handout panels must be re-placed afterwards by setting their texts again, in
                    // that order.
                    this.myFilesPanel.Size = new Size(TEXT_PANEL_MARGIN + this.myFilesButton.Size.Width
                                                   + BUTTON_TEXT_MARGIN + this.myFilesLabel.Size.Width
                                                   + TEXT_PANEL_MARGIN,
                                                   this.myFilesPanel.Size.Height);
                    break;
                case LFControlType.MyFilesTooltip:
                    this.myFilesButton.Tooltip = text;
                    // Tooltips go both to the custom button and, through toolTip1, to the label,
                    // so the whole tab shows the same hint.
                    this.toolTip1.SetToolTip(this.myFilesLabel, text);
                    break;
                case LFControlType.SessionFilesText:
                    this.groupFilesLabel.AutoSize = true;
                    this.groupFilesLabel.Text = text;
                    // Placed right after the my-files panel. For example, X 8 plus width 67 plus
                    // margin 5 gives X 80. MyFilesText must therefore be set first.
                    this.sessionFilesPanel.Location = new Point(this.myFilesPanel.Location.X + this.myFilesPanel.Size.Width + MYFILES_SESSIONFILES_MARGIN, this.sessionFilesPanel.Location.Y);
                    this.sessionFilesPanel.Size = new Size(TEXT_PANEL_MARGIN + this.groupFilesButton.Size.Width
                                                   + BUTTON_TEXT_MARGIN + this.groupFilesLabel.Size.Width
                                                   + TEXT_PANEL_MARGIN,
                                                   this.sessionFilesPanel.Size.Height);
                    break;
                case LFControlType.SessionFilesTooltip:
                    this.groupFilesButton.Tooltip = text;
                    this.toolTip1.SetToolTip(this.groupFilesLabel, text);
                    break;
                case LFControlType.HandoutFilesTooltip:
                    this.handoutButton.Tooltip = text;
                    this.toolTip1.SetToolTip(this.handoutLabel, text);
                    break;
                // The text serves both as the context-menu caption and as the caption of the
                // replace and failure message boxes.
                case LFControlType.HandoutFilesSaveAs:
                    this.menuItem.Text = text;
                    // Clearing before adding keeps a single Save As entry when this text is set
                    // more than once.
                    this.contextMenu.MenuItems.Clear();
                    this.contextMenu.MenuItems.Add(menuItem);
                    this.saveAsText = text;
                    break;
                case LFControlType.HandoutFilesReplaceFile:
                    this.replaceText = text;
                    break;
                case LFControlType.HandoutFileSaveFailed:
                    this.saveFailedText = text;
                    break;
                case LFControlType.LessonFilesHandoutSaveDescription:
                    this.lessonFilesHandoutSaveDescriptionText = text;
                    break;
            }
        }

        /// <summary>
        /// The four images are passed to the button in argument order. Only the three image cases
        /// are handled, and any other control value is ignored.
        /// </summary>
        public void SetProperty(LFControlType control, System.Drawing.Image i1, System.Drawing.Image i2, System.Drawing.Image i3, System.Drawing.Image i4)
        {
            switch (control)
            {
                case LFControlType.MyFilesImages:
                    System.Drawing.Image[] img = new System.Drawing.Image[4];
                    img[0] = i1;
                    img[1] = i2;
                    img[2] = i3;
                    img[3] = i4;
                    this.myFilesButton.SetImages(img);
                    // My files starts enabled, while session and handout files start disabled
                    // together with their labels. They stay that way until EnableSessionFiles or
                    // EnableHandoutFiles is issued.
                    this.myFilesButton.Enabled = true;
                    this.myFilesButton.SetProperty(ButtonControl.ButtonProperty.Toggle, true);
                    break;
                case LFControlType.SessionFilesImages:
                    System.Drawing.Image[] img1 = new System.Drawing.Image[4];
                    img1[0] = i1;
                    img1[1] = i2;
                    img1[2] = i3;
                    img1[3] = i4;
                    this.groupFilesButton.SetImages(img1);
                    this.groupFilesButton.Enabled = false;
                    this.groupFilesButton.SetProperty(ButtonControl.ButtonProperty.Toggle, true);
                    this.groupFilesLabel.Enabled = false;
                    break;
                case LFControlType.HandoutFilesImages:
                    System.Drawing.Image[] img2 = new System.Drawing.Image[4];
                    img2[0] = i1;
                    img2[1] = i2;
                    img2[2] = i3;
                    img2[3] = i4;
                    this.handoutButton.SetImages(img2);
                    this.handoutButton.Enabled = false;
                    this.handoutButton.SetProperty(ButtonControl.ButtonProperty.Toggle, true);
                    this.handoutLabel.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// objParameter is unboxed to Color. Any other boxed type throws InvalidCastException, and
        /// null throws NullReferenceException.
        /// </summary>
        public void SetProperty(LFPropertyType property, Object objParameter)
        {
            switch (property)
            {
                // Stored only. The new active colour shows the next time setFocus runs with
                // Active.
                case LFPropertyType.ActiveTextColor:
                    this.activeText = (Color)objParameter;
                    break;
                case LFPropertyType.InactiveTextColor:
                    this.inactiveText = (Color)objParameter;
                    // Applied at once to all three labels, including the current one. That one is
                    // restyled with the active colour again only when setFocus next runs.
                    this.myFilesLabel.ForeColor = this.inactiveText;
                    this.groupFilesLabel.ForeColor = this.inactiveText;
                    this.handoutLabel.ForeColor = this.inactiveText;
                    break;
                case LFPropertyType.ActiveBackgroundColor:
                    this.activeTextBg = (Color)objParameter;
                    break;
                case LFPropertyType.InactiveBackgroundColor:
                    this.inactiveTextBg = (Color)objParameter;
                    // Re-applies the active colours to the current tab. Active colours set before
                    // this property therefore appear immediately.
                    this.setFocus(focusChangeType.Active);
                    break;
            }
        }

        /// <summary>
        /// Reports the Enabled state of the chosen button. Any control value other than the three
        /// button kinds returns true.
        /// </summary>
        public bool GetControlStatus(LFControlType control)
        {
            bool status = true;

            switch (control)
            {
                case LFControlType.ButtonMyFiles:
                    status = this.myFilesButton.Enabled;
                    break;
                case LFControlType.ButtonSessionFiles:
                    status = this.groupFilesButton.Enabled;
                    break;
                case LFControlType.ButtonHandoutFiles:
                    status = this.handoutButton.Enabled;
                    break;
            }
            return status;
        }

        public void SetCommand(LFCommandType command)
        {
            // Calls from other threads are queued to the UI thread, and this method returns before
            // the command has run.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<LFCommandType>(SetCommand), command);
                return;
            }
            switch (command)
            {
                case LFCommandType.ClearFileArea:
                    try
                    {
                        if (fileListBox.Items.Count > 0)
                        {
                            this.fileListBox.Items.Clear();
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    break;
                case LFCommandType.DisableSessionFiles:
                    this.groupFilesButton.Enabled = false;
                    this.groupFilesLabel.Enabled = false;
                    break;
                case LFCommandType.EnableSessionFiles:
                    this.groupFilesButton.Enabled = true;
                    this.groupFilesLabel.Enabled = true;
                    // Enabling session files also removes the context menu from the list box, even
                    // when handout files are showing.
                    this.fileListBox.ContextMenu = null;
                    break;
                case LFCommandType.HideSessionFiles:
                    // Hides only the button and the label. Their panel and its background colour
                    // stay in place.
                    this.groupFilesButton.Visible = false;
                    this.groupFilesLabel.Visible = false;
                    break;
                case LFCommandType.ShowSessionFiles:
                    this.groupFilesButton.Visible = true;
                    this.groupFilesLabel.Visible = true;
                    break;
                case LFCommandType.DisableMyFiles:
                    this.myFilesButton.Enabled = false;
                    this.myFilesLabel.Enabled = false;
                    break;
                case LFCommandType.EnableMyFiles:
                    this.myFilesButton.Enabled = true;
                    this.myFilesLabel.Enabled = true;
                    break;
                case LFCommandType.EnableHandoutFiles:
                    this.handoutButton.Enabled = true;
                    this.handoutLabel.Enabled = true;
                    break;
                case LFCommandType.DisableHandoutFiles:
                    this.handoutButton.Enabled = false;
                    this.handoutLabel.Enabled = false;
                    break;
                case LFCommandType.HideHandoutFiles:
                    this.handoutButton.Visible = false;
                    this.handoutLabel.Visible = false;
                    break;
                case LFCommandType.ShowHandoutFiles:
                    this.handoutButton.Visible = true;
                    this.handoutLabel.Visible = true;
                    break;
                case LFCommandType.DisableFileArea:
                    this.fileListBox.Enabled = false;
                    break;
                case LFCommandType.EnableFileArea:
                    this.fileListBox.Enabled = true;
                    break;
                // Raises FileDelete only when the list has items and one is selected. The event
                // carries no file name, but SelectedFile exposes the current selection.
                case LFCommandType.DeleteSelectedMyFile:
                    if ((0 < fileListBox.Items.Count) &&
                         (0 <= fileListBox.SelectedIndex))
                    {
                        this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileDelete));
                    }
                    break;
                case LFCommandType.RefreshMyFiles:
                    // Only repaints the list box. The items are not reloaded.
                    this.fileListBox.Refresh();
                    break;
            }
        }

        public void AddFileArea(string item)
        {
            // Marshalled like SetCommand, so items added from worker threads appear in call order
            // but after the call returns.
            if (this.InvokeRequired)
            {
                BeginInvoke(new Action<string>(AddFileArea), item);
                return;
            }
            // A null item is ignored.
            if (null != item)
            {
                // Handout entries are wrapped in DragDropFile because the save code casts every
                // selected item to DragDropFile and reads Filename and FullFilename. ListType must
                // therefore be set before the items are added.
                if (this.fileListType == LFFileListDirectory.HandoutFiles)
                {
                    DragDropFile handoutFile = new DragDropFile(item);
                    this.fileListBox.Items.Add(handoutFile);
                }
                else
                {
                    this.fileListBox.Items.Add(item);
                }
            }
        }

        public void StartBlinking()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(StartBlinking));
                return;
            }
            // Stopping first resets the label to transparent, so each start begins with the same
            // phase.
            StopBlinking();
            // Created once and added to components, so Dispose releases it. The Tick handler is
            // attached only at creation and never twice.
            if (null == this.blinkerTimer)
            {
                this.blinkerTimer = new Timer(this.components);
                this.blinkerTimer.Tick += new EventHandler(this.BlinkerTimer_Tick);
            }
            lock (this.blinkerTimer)
            {
                // The label toggles every 500 ms, which makes one pink-then-transparent cycle last
                // one second.
                this.blinkerTimer.Interval = 500;
                this.blinkerTimer.Start();
                this.blinkerTimer.Enabled = true;
            }
        }

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread. Any exception from the colour update is
        /// swallowed, so a failed tick does not reach the message loop.
        /// </summary>
        private void BlinkerTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                updateHandoutLabelColorBlink();
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The label is reset to transparent even when no timer was ever created.
        /// </summary>
        public void StopBlinking()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(StopBlinking));
                return;
            }
            if (null != this.blinkerTimer)
            {
                lock (this.blinkerTimer)
                {
                    if (this.blinkerTimer.Enabled)
                    {
                        this.blinkerTimer.Stop();
                        this.blinkerTimer.Enabled = false;
                    }
                }
            }

            // update handout label color
            this.updateHandoutLabelColor(Color.Transparent);
        }

        /// <summary>
        /// The single place where the handout label background is written. Both the blink and the
        /// reset go through it.
        /// </summary>
        private void updateHandoutLabelColor(Color color)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Color>(updateHandoutLabelColor), color);
                return;
            }
            this.handoutLabel.BackColor = color;
        }

        private void updateHandoutLabelColorBlink()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(updateHandoutLabelColorBlink));
                return;
            }
            
            // Toggles on the current background. Transparent becomes pink, and any other colour,
            // pink included, becomes transparent.
            Color color = Color.Transparent;
            if (this.handoutLabel.BackColor == Color.Transparent)
            {
                color = Color.Pink;
            }
            this.updateHandoutLabelColor(color);
        }

        /// <summary>
        /// Returns null when the list is empty or nothing is selected. Otherwise it returns the
        /// text of SelectedItem, whichever index the loop is examining when it finds a selected
        /// entry.
        /// </summary>
        public string SelectedFile
        {
            get
            {
                string file = null;
                if (0 >= fileListBox.Items.Count) 
                {
                    return file;
                }
                try
                {
                    for (int i = 0; i < fileListBox.Items.Count; i++)
                    {
                        if (fileListBox.GetSelected(i))
                        {
                            file = fileListBox.SelectedItem.ToString();
                        }
                    }
                }
                catch
                {
                    throw;
                }
                return file;
            }
        }

        /// <summary>
        /// Restyles only the panel and label of the list in fileListType. Active underlines the
        /// label text, inactive uses a regular font, and each call creates a new Font.
        /// </summary>
        private void setFocus(focusChangeType type)
        {
            Color fg = (type == focusChangeType.Inactive) ? this.inactiveText : this.activeText;
            Color bg = (type == focusChangeType.Inactive) ? this.inactiveTextBg : this.activeTextBg;

            switch (this.fileListType)
            {
                case LFFileListDirectory.MyFiles:
                    this.myFilesLabel.ForeColor = fg;
                    this.myFilesPanel.BackColor = bg;
                    this.myFilesLabel.Font = new Font("Microsoft Sans Serif", 8.25F, (type == focusChangeType.Active) ? System.Drawing.FontStyle.Underline : FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    break;
                case LFFileListDirectory.SessionFiles:
                    this.groupFilesLabel.ForeColor = fg;
                    this.sessionFilesPanel.BackColor = bg;
                    this.groupFilesLabel.Font = new Font("Microsoft Sans Serif", 8.25F, (type == focusChangeType.Active) ? System.Drawing.FontStyle.Underline : FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    break;
                case LFFileListDirectory.HandoutFiles:
                    this.handoutLabel.ForeColor = fg;
                    this.handoutPanel.BackColor = bg;
                    this.handoutLabel.Font = new Font("Microsoft Sans Serif", 8.25F, (type == focusChangeType.Active) ? System.Drawing.FontStyle.Underline : FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    break;
            }
        }

        /// <summary>
        /// Raised only when there are subscribers. Calls from HandoutFileCopy arrive on a
        /// thread-pool thread, so handlers cannot assume the UI thread.
        /// </summary>
        protected virtual void OnMyEvent(LessonFilesEventArgs e)
        {
            if (this.EventLessonFiles != null)
            {
                this.EventLessonFiles(this, e);
            }
        }

        /// <summary>
        /// Handout files are saved directly from this control. The other two lists leave the action
        /// to the event handler.
        /// </summary>
        private void fileListBox_DoubleClick(object obj, EventArgs args)
        {

            switch (this.ListType)
            {
                case LFFileListDirectory.MyFiles:
                case LFFileListDirectory.SessionFiles:
                    this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileListDoubleClicked));
                    break;
                case LFFileListDirectory.HandoutFiles:
                    this.ShowHandoutFileSaveDialog();
                    break;
            }
        }

        /// <summary>
        /// Shows one save dialog per selected handout file, prefilled with its name. Cancelling
        /// skips only that file. Overwrite is confirmed by the dialog itself, so the copy is queued
        /// with overwrite set.
        /// </summary>
        private void UserSaveSelectedFile()
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.OverwritePrompt = true;
            saveFile.ValidateNames = true;
            saveFile.Filter = "All files (*.*)|*.*";
            saveFile.FilterIndex = 1;

            foreach (DragDropFile file in fileListBox.SelectedItems)
            {
                saveFile.FileName = file.Filename;

                DialogResult result = saveFile.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    // The copy runs on a thread-pool thread. HandoutFileCopyCallback ends the call
                    // when it finishes.
                    new Action<string, string, bool>(HandoutFileCopy).BeginInvoke(file.FullFilename, saveFile.FileName, true, new System.AsyncCallback(HandoutFileCopyCallback), this);
                }
            }
        }

        private void ShowFileSaveFailedDialog(string filename)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(ShowFileSaveFailedDialog), filename);
                return;
            }
            // The body is the failure text followed by the destination path on a new line. The
            // caption is the Save As text.
            MessageBox.Show(this, saveFailedText + "\n" + filename, saveAsText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ShowHandoutFileSaveDialog()
        {
            // Returns without any dialog when the list is empty or nothing is selected.
            if ((fileListBox.Items.Count == 0) ||
                (fileListBox.SelectedItems.Count == 0))
            {
                return;
            }

            FolderBrowserDialog saveFolder = new FolderBrowserDialog();
            saveFolder.SelectedPath = this.m_sHandoutSaveFolder;
            saveFolder.Description = this.lessonFilesHandoutSaveDescriptionText;

            if( saveFolder.ShowDialog( this ) == DialogResult.Cancel )
                return;

            // Remembered only after a confirmed choice, so a cancelled dialog keeps the earlier
            // folder.
            this.m_sHandoutSaveFolder = saveFolder.SelectedPath;

            // share folder
            OnMyEvent( new LessonFilesEventArgs( EventTypeLessonFile.HandoutCreateShare, new string[] { saveFolder.SelectedPath } ) );

            // Every selected item must be a DragDropFile, which is what AddFileArea stores while
            // HandoutFiles is showing.
            foreach (DragDropFile file in fileListBox.SelectedItems)
            {
                // For example, folder C:\Out and file name a.txt give C:\Out\a.txt.
                string destinationPath = saveFolder.SelectedPath + "\\" + file.Filename;

                if (System.IO.File.Exists(destinationPath))
                {
                    string message = destinationPath + " " + replaceText;
                    DialogResult result = MessageBox.Show(this, message, saveAsText, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (result == DialogResult.No)
                    {
                        // Answering No stops the whole loop. Files later in the selection are
                        // skipped, while copies already queued for earlier files keep running.
                        return;
                    }
                    // The user agreed to replace the file, so overwrite is true. A new file is
                    // queued with overwrite false.
                    new Action<string, string, bool>(HandoutFileCopy).BeginInvoke(file.FullFilename, destinationPath, true, new System.AsyncCallback(HandoutFileCopyCallback), this);
                }
                else
                {
                    new Action<string, string, bool>(HandoutFileCopy).BeginInvoke(file.FullFilename, destinationPath, false, new System.AsyncCallback(HandoutFileCopyCallback), this);
                }
            }
        }

        private void menuItem_Click(object sender, EventArgs e)
        {
            this.ShowHandoutFileSaveDialog();
        }

        /// <summary>
        /// Decides between a direct copy and a host request. For example, \\server\share\a.txt
        /// gives true and C:\a.txt gives false. A null path throws NullReferenceException.
        /// </summary>
        private bool isUncFilePath(string pathname)
        {
            return pathname.StartsWith(@"\\");
        }

        /// <summary>
        /// Runs on a thread-pool thread through the delegate's BeginInvoke, so the
        /// HandoutRequestFile event is raised off the UI thread; the failure message box is queued
        /// to the UI thread. Only paths starting with two backslashes are copied here; any other
        /// source is requested from the host, and the destination is not passed along.
        /// </summary>
        private void HandoutFileCopy(string source, string destination, bool overwrite)
        {
            // Only access and I/O failures are reported to the user, and FileNotFoundException and
            // DirectoryNotFoundException count as I/O failures. Other exceptions, including those
            // thrown by event handlers, surface at EndInvoke in the callback.
            try
            {
                if (this.isUncFilePath(source))
                {
                    System.IO.File.Copy(source, destination, overwrite);
                }
                else
                {
                    OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.HandoutRequestFile, new string[] { source }));
                }
            }
            catch (UnauthorizedAccessException)
            {
                this.ShowFileSaveFailedDialog(destination);
            }
            catch (System.IO.IOException)
            {
                this.ShowFileSaveFailedDialog(destination);
            }
        }

        /// <summary>
        /// Runs on the pool thread when the copy ends. EndInvoke completes the asynchronous call
        /// and rethrows any exception HandoutFileCopy let through.
        /// </summary>
        private void HandoutFileCopyCallback(IAsyncResult result)
        {
            // Casting to the remoting AsyncResult gives access to the delegate that started the
            // call, which is needed for EndInvoke.
            System.Runtime.Remoting.Messaging.AsyncResult ar = (System.Runtime.Remoting.Messaging.AsyncResult)result;
            Action<string, string, bool> dlgt = (Action<string, string, bool>)ar.AsyncDelegate;
            dlgt.EndInvoke(result);
        }

        private void fileListBox_KeyDown(object obj, KeyEventArgs key)
        {
            // Enter raises FileListEnterPressed for each of the three list types.
            if (key.KeyCode == System.Windows.Forms.Keys.Return)
            {
                switch (this.ListType)
                {
                    case LFFileListDirectory.MyFiles:
                    case LFFileListDirectory.SessionFiles:
                    case LFFileListDirectory.HandoutFiles:     
                        this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileListEnterPressed));
                        break;
                }
            }

            // The Shift state is read from Control.ModifierKeys at handling time. Unlike the
            // DeleteSelectedMyFile command, this path does not check for a selection first.
            if (((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift) &&
                key.KeyCode == System.Windows.Forms.Keys.Delete &&
                this.ListType == LFFileListDirectory.MyFiles)
            {
                this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileDelete));
            }
        }

        /// <summary>
        /// Clicking the button or the label raises the same event. Neither handler changes
        /// ListType, which is left to the event handler.
        /// </summary>
        private void myFilesButton_EventButton(object obj, ButtonControl.MyEventArgs e)
        {
            this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.MyFiles));
        }

        private void groupFilesButton_EventButton(object obj, ButtonControl.MyEventArgs e)
        {
            this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.SessionFiles));
        }
        private void myFilesLabel_Click(object obj, EventArgs args)
        {
            this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.MyFiles));
        }

        private void groupFilesLabel_Click(object obj, EventArgs args)
        {
            this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.SessionFiles));
        }

        /// <summary>
        /// Accepts a drag only when it carries a file-drop list. Anything else gets
        /// DragDropEffects.None.
        /// </summary>
        private void LessonFilesControl_DragEnter(object obj, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop, false) == true)
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Copies nothing itself. The dropped paths are handed to the event handler as a FileCopy
        /// event.
        /// </summary>
        private void LessonFilesControl_DragDrop(object obj, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                string[] fileNames = (string[])(e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop));

                this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileCopy, fileNames));
            }
        }

        private void fileListBox_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop, false) == true)
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Drops on the list box are reported exactly like drops on the control.
        /// </summary>
        private void fileListBox_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                string[] fileNames = (string[])(e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop));

                this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.FileCopy, fileNames));
            }
        }

        /// <summary>
        /// Re-enables the handout button and label through SetCommand before announcing the switch
        /// to handout files.
        /// </summary>
        private void handoutLabel_Click(object sender, EventArgs e)
        {
            this.SetCommand(LFCommandType.EnableHandoutFiles);
            this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.HandoutFiles));
        }

        private void handoutButton_EventButton(object sender, ButtonControl.MyEventArgs e)
        {
            // The label's Enabled flag gates the switch here.
            if (this.handoutLabel.Enabled)
            {
                // Goes through SetCommand, so a call from a non-UI thread is queued. The event
                // below is then raised before the enabling has taken place.
                this.SetCommand(LFCommandType.EnableHandoutFiles);
                this.OnMyEvent(new LessonFilesEventArgs(EventTypeLessonFile.HandoutFiles));
            }
        }
    }

}
