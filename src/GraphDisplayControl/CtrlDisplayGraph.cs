/*
 * Draws amplitude graphs of a program track and a student track, one 30-second page at a time, and
 * hosts two linked cursor sliders plus a draggable label slider. Callers push data in through the
 * SetProperty overloads. Graph data redraws that track. A position in milliseconds picks the page
 * and sets both cursor sliders. A balance value fades one of the tracks. User drags on the label
 * or on either cursor slider are reported through EventDisplayGraph, and callers read the
 * resulting position back through GetProperty. Whichever cursor slider is grabbed drives the
 * other.
 */
namespace GraphDisplayControl {
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using SliderControl;
    using NCommon;

    /// <summary>
    /// GraphDisplay control draws the program and student audio graphs with current position sliders.
    /// </summary>
    public class CtrlDisplayGraph : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Bit flags: bothTracks equals 3, so DrawGraphs can test the program bit and the student
        /// bit separately with a bitwise AND.
        /// </summary>
        private enum graphType
        {
            program     = 1,
            student     = 2,
            bothTracks  = program+student
        }

        private SliderControl.SliderButton curPosUpperSlider = null;
        private SliderControl.SliderButton curPosLowerSlider = null;
        private System.Windows.Forms.Label currentTimeLabel;
        private System.Windows.Forms.Label speakTimeLabel;
        private System.Windows.Forms.Label sliderLabel;
        private System.Windows.Forms.PictureBox programtrackPictureBox;
        private System.Windows.Forms.PictureBox studenttrackPictureBox;
        /// <summary>
        /// Travel width in pixels of the cursor sliders; GetProperty divides DeltaValue by it to
        /// turn a pixel offset into the 0 to 100000 position scale.
        /// </summary>
        private const int CURPOS_AREA_MAX = 300; // specifies area of sliders to present current position.
        private const int GRAPHAREA_DEFAULT_WIDTH = 300;
        private const int GRAPHAREA_DEFAULT_HEIGHT = 39;
        private const int GRAPHAREA_DEFAULT_X = 12;
        private const int GRAPHAREA_PROGRAM_DEFAULT_Y = 32;
        private const int GRAPHAREA_STUDENT_DEFAULT_Y = 72;
        private const int CURPOS_UPPER_DEFAULT_X = 8;
        private const int CURPOS_UPPER_DEFAULT_Y = 21;
        private const int CURPOS_UPPER_AREA_DEFAULT_WIDTH = 300;
        private const int CURPOS_UPPER_AREA_DEFAULT_HEIGHT = 10;
        private const int CURPOS_LOWER_DEFAULT_X = 8;
        private const int CURPOS_LOWER_DEFAULT_Y = 111;
        private const int CURPOS_LOWER_AREA_DEFAULT_WIDTH = 300;
        private const int CURPOS_LOWER_AREA_DEFAULT_HEIGHT = 10;
        private System.Windows.Forms.Label personalActivityLabel;

        /// <summary>
        /// Current data for each track; replaced through SetProperty and read by DrawGraph on every
        /// redraw.
        /// </summary>
        private TGraphData localProgramGraphData = new TGraphData();
        private TGraphData localStudentGraphData = new TGraphData();
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Length of one graph page; a position of P ms falls on page P / 30000, so 75000 ms is
        /// page 2.
        /// </summary>
        private long GRAPHPAGE_DURATION_MS = 30000; // 30 seconds
        private Color AUDIOGRAPH_BACKCOLOR = Color.FromArgb(229, 233, 239);
        private Color BASELINE_COLOR = Color.FromArgb(122, 122, 122);
        private Color SLIDERLABEL_BACKCOLOR = Color.FromArgb(40, 90, 160);
        /// <summary>
        /// Divided by 100 in DrawGraph; negative values fade the program track and positive values
        /// fade the student track.
        /// </summary>
        private long balance = 0;
        /// <summary>
        /// Bounds for the label slider's left edge; the label's right edge is kept at or left of
        /// SLIDERLABEL_RIGHTLIMIT.
        /// </summary>
        private const int SLIDERLABEL_LEFTLIMIT  =    8;
        private const int SLIDERLABEL_RIGHTLIMIT = 277;
        /// <summary>
        /// Drag state for sliderLabel: set on a left press, cleared on a left release, and
        /// MouseMove moves the label only while it is set.
        /// </summary>
        private bool leftMouseButtonPressed = false;
        /// <summary>
        /// X of the press inside the label, so later moves keep the grab point under the cursor.
        /// </summary>
        private int downLocation = 0;
        /// <summary>
        /// Page currently drawn; set from CurrentPositionGraph and used both to pick samples and to
        /// turn slider positions back into milliseconds.
        /// </summary>
        private long graphPage = 0;       // starts with 0
        private bool seekEnabled = false;


        public CtrlDisplayGraph()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            localProgramGraphData = new TGraphData();
            localStudentGraphData = new TGraphData();

            // Assign exteral event handler
            sliderLabel.BackColor = SLIDERLABEL_BACKCOLOR;
            // The label acts as a simple drag slider; these three handlers form its press, drag
            // and release cycle.
            sliderLabel.MouseDown += new MouseEventHandler(sliderLabel_MouseDown);
            sliderLabel.MouseUp   += new MouseEventHandler(sliderLabel_MouseUp);
            sliderLabel.MouseMove += new MouseEventHandler(sliderLabel_MouseMove);

            // Both cursor sliders start hidden; SetProperty with CursorUpper or CursorLower
            // supplies their images and bounds.
            curPosUpperSlider = new SliderControl.SliderButton();
            curPosUpperSlider.Name = "Current position upper";
            curPosUpperSlider.TabIndex = 3;
            curPosUpperSlider.EventSlider += new MyEventHandler(curPosUpperSlider_EventSlider);
            this.Controls.Add(curPosUpperSlider);
            curPosUpperSlider.Visible = false;
            curPosUpperSlider.Parent = this;

            curPosLowerSlider = new SliderControl.SliderButton();
            curPosLowerSlider.Name = "Current position lower";
            curPosLowerSlider.TabIndex = 3;
            curPosLowerSlider.EventSlider += new MyEventHandler(curPosLowerSlider_EventSlider);
            this.Controls.Add(curPosLowerSlider);
            curPosLowerSlider.Visible = false;
            curPosLowerSlider.Parent = this;

            // SupportsTransparentBackColor has to be set before BackColor becomes Transparent,
            // because WinForms rejects a transparent back color on controls without that style.
            this.SetStyle(ControlStyles.UserPaint |
                          ControlStyles.SupportsTransparentBackColor |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.DoubleBuffer, true);

            this.BackColor = Color.Transparent;

            sliderLabel.LocationChanged += new EventHandler(sliderLabel_LocationChanged);
            // Replaces the designer placement so each track is 300 by 39 pixels, which is the
            // bitmap size DrawGraph renders.
            programtrackPictureBox.Location = new Point(GRAPHAREA_DEFAULT_X, GRAPHAREA_PROGRAM_DEFAULT_Y);
            studenttrackPictureBox.Location = new Point(GRAPHAREA_DEFAULT_X, GRAPHAREA_STUDENT_DEFAULT_Y);
            programtrackPictureBox.Size = new Size(GRAPHAREA_DEFAULT_WIDTH, GRAPHAREA_DEFAULT_HEIGHT);
            studenttrackPictureBox.Size = new Size(GRAPHAREA_DEFAULT_WIDTH, GRAPHAREA_DEFAULT_HEIGHT);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                	components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.currentTimeLabel = new System.Windows.Forms.Label();
            this.speakTimeLabel = new System.Windows.Forms.Label();
            this.sliderLabel = new System.Windows.Forms.Label();
            this.programtrackPictureBox = new System.Windows.Forms.PictureBox();
            this.studenttrackPictureBox = new System.Windows.Forms.PictureBox();
            this.personalActivityLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // 
            // currentTimeLabel
            // 
            this.currentTimeLabel.BackColor = System.Drawing.Color.Transparent;
            this.currentTimeLabel.Location = new System.Drawing.Point(280, 7);
            this.currentTimeLabel.Name = "currentTimeLabel";
            this.currentTimeLabel.Size = new System.Drawing.Size(45, 11);
            this.currentTimeLabel.TabIndex = 1;
            this.currentTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // personalActivityLabel
            // 
            this.personalActivityLabel.AutoSize = true;
            this.personalActivityLabel.BackColor = System.Drawing.Color.Transparent;
            this.personalActivityLabel.Location = new System.Drawing.Point(120, 60);
            this.personalActivityLabel.Name = "personalActivityLabel";
            this.personalActivityLabel.Size = new System.Drawing.Size(0, 16);
            this.personalActivityLabel.TabIndex = 1;
            this.personalActivityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.personalActivityLabel.Visible = false;
            this.personalActivityLabel.ForeColor = Color.Red;
            this.personalActivityLabel.Font = new Font(this.personalActivityLabel.Font, FontStyle.Bold);
            // 
            // speakTimeLabel
            // 
            this.speakTimeLabel.BackColor = System.Drawing.Color.Transparent;
            this.speakTimeLabel.Location = new System.Drawing.Point(160, 99);
            this.speakTimeLabel.Name = "speakTimeLabel";
            this.speakTimeLabel.Size = new System.Drawing.Size(152, 16);
            this.speakTimeLabel.TabIndex = 3;
            this.speakTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.speakTimeLabel.Visible = false;
            this.speakTimeLabel.BringToFront();
            // 
            // sliderLabel
            // 
            this.sliderLabel.BackColor = System.Drawing.Color.Transparent;
            this.sliderLabel.Location = new System.Drawing.Point(8, 8);
            this.sliderLabel.Name = "sliderLabel";
            this.sliderLabel.Size = new System.Drawing.Size(15, 9);
            this.sliderLabel.TabIndex = 3;
            this.sliderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // programtrackPictureBox
            // 
            this.programtrackPictureBox.Location = new System.Drawing.Point(4, 36);
            this.programtrackPictureBox.Name = "programtrackPictureBox";
            this.programtrackPictureBox.Size = new System.Drawing.Size(318, 33);
            this.programtrackPictureBox.TabIndex = 4;
            this.programtrackPictureBox.TabStop = false;
            // 
            // studenttrackPictureBox
            // 
            this.studenttrackPictureBox.BringToFront();
            this.studenttrackPictureBox.Location = new System.Drawing.Point(3, 75);
            this.studenttrackPictureBox.Name = "studenttrackPictureBox";
            this.studenttrackPictureBox.Size = new System.Drawing.Size(318, 33);
            this.studenttrackPictureBox.TabIndex = 5;
            this.studenttrackPictureBox.TabStop = false;
            this.studenttrackPictureBox.BringToFront();
            // 
            // CtrlDisplayGraph
            // 
            this.Controls.Add(this.studenttrackPictureBox);
            this.Controls.Add(this.programtrackPictureBox);
            this.Controls.Add(this.sliderLabel);
            this.Controls.Add(this.currentTimeLabel);
            this.Controls.Add(this.speakTimeLabel);
            this.Controls.Add(this.personalActivityLabel);
            this.Name = "CtrlDisplayGraph";
            this.Size = new System.Drawing.Size(325, 123);
            this.ResumeLayout(false);
            this.TabStop = false;
            this.personalActivityLabel.BringToFront();
        }
        #endregion

        private void sliderLabel_LocationChanged(object obj, EventArgs args)
        {
        }

        #region implements extrenal event
        public event DisplayGraphEventHandler EventDisplayGraph;
        /// <summary>
        /// Raises EventDisplayGraph; when nothing is subscribed, the call does nothing.
        /// </summary>
        protected virtual void OnMyEvent(MyEventArgs e)
        {
            if (EventDisplayGraph != null)
            {
                EventDisplayGraph(this, e);
            }
        }

        /// <summary>
        /// A press starts a drag only when the label is visible and enabled; Clicked is reported at
        /// once, before any movement.
        /// </summary>
        private void sliderLabel_MouseDown(object obj, MouseEventArgs args)
        {
            if ((sliderLabel.Visible == true) &&
                (sliderLabel.Enabled == true))
            {
                if (args.Button == MouseButtons.Left)
                {
                    leftMouseButtonPressed = true;
                    downLocation = args.X;
                    OnMyEvent(new MyEventArgs(EventTypeDisplayGraph.Clicked, DGControlType.CurrentPositionSlider));
                }
            }
        }

        /// <summary>
        /// The release is not gated on visibility or on a drag having started, so Changed is raised
        /// for any left release on the label.
        /// </summary>
        private void sliderLabel_MouseUp(object obj, MouseEventArgs args)
        {
            if (args.Button == MouseButtons.Left)
            {
                leftMouseButtonPressed = false;
                OnMyEvent(new MyEventArgs(EventTypeDisplayGraph.Changed, DGControlType.CurrentPositionSlider));
            }
        }

        /// <summary>
        /// The label moves before Moving is raised, so a handler that reads GetProperty with
        /// LocationX sees the new place.
        /// </summary>
        private void sliderLabel_MouseMove(object obj, MouseEventArgs args)
        {
            if (leftMouseButtonPressed == true)
            {
                moveSlider(args.X);
                OnMyEvent(new MyEventArgs(EventTypeDisplayGraph.Moving, DGControlType.CurrentPositionSlider));
            }
        }

        /// <summary>
        /// Grabbing the upper slider makes the lower one its slave. On Clicked the slave is locked
        /// and hidden, during Moving it copies the master's offset, and on MouseUp it is restored
        /// at the master's position. Other slider events are ignored.
        /// </summary>
        private void curPosUpperSlider_EventSlider(object obj, SliderControl.MyEventArgs e)
        {
            switch (e.Event)
            {
                case EventTypeSlider.Clicked :
                    SlaveModeOn( /* slave */ ref curPosLowerSlider);
                    // Notify user event
                    OnMyEvent(new MyEventArgs(EventTypeDisplayGraph.SeekStart, DGControlType.CurrentPositionSliderUpper));
                    break;
                case EventTypeSlider.Moving :
                    SlaveModeMove( /* master */ ref curPosUpperSlider, /* slave */ ref curPosLowerSlider);
                    OnMyEvent(new MyEventArgs(EventTypeDisplayGraph.CurrentPositionMoving, DGControlType.CurrentPositionSliderUpper));
                    break;
                case EventTypeSlider.MouseUp :
                    SlaveModeOff( /* master */ ref curPosUpperSlider, /* slave */ ref curPosLowerSlider);
                    OnMyEvent(new MyEventArgs(EventTypeDisplayGraph.NewPosition, DGControlType.CurrentPositionSliderUpper));
                    break;

            }
        }

        /// <summary>
        /// Mirror of the upper handler with the roles swapped, so the lower slider is the master
        /// here.
        /// </summary>
        private void curPosLowerSlider_EventSlider(object obj, SliderControl.MyEventArgs e)
        {
            switch (e.Event)
            {
                case EventTypeSlider.Clicked :
                    SlaveModeOn( /* slave */ ref curPosUpperSlider);
                    // Notify user event
                    OnMyEvent(new MyEventArgs(EventTypeDisplayGraph.SeekStart, DGControlType.CurrentPositionSliderLower));
                    break;
                case EventTypeSlider.Moving :
                    SlaveModeMove( /* master */ ref curPosLowerSlider, /* slave */ ref curPosUpperSlider);
                    OnMyEvent(new MyEventArgs(EventTypeDisplayGraph.CurrentPositionMoving, DGControlType.CurrentPositionSliderLower));
                    break;
                case EventTypeSlider.MouseUp :
                    SlaveModeOff( /* master */ ref curPosLowerSlider, /* slave */ ref curPosUpperSlider);
                    OnMyEvent(new MyEventArgs(EventTypeDisplayGraph.NewPosition, DGControlType.CurrentPositionSliderLower));
                    break;
            }
        }

        /// <summary>
        /// Locks, then hides, the slider that is not being dragged.
        /// </summary>
        static private void SlaveModeOn(ref SliderButton slave)
        {
            slave.SetProperty(PropertySetSlider.Lockon);
            slave.SetProperty(PropertySetSlider.Hide);
        }
        
        /// <summary>
        /// Copies the master's drag offset so the hidden slave tracks the same spot.
        /// </summary>
        static private void SlaveModeMove(ref SliderButton master, ref SliderButton slave)
        {
            slave.DeltaValue = master.DeltaValue;
        }
        
        /// <summary>
        /// The slave takes the master's cursor images and PreviousPositionX before it is unlocked
        /// and shown, so it reappears where the master was released.
        /// </summary>
        static private void SlaveModeOff(ref SliderButton master, ref SliderButton slave)
        {
            slave.SetProperty(
                PropertySetSlider.CursorImage,
                master.GetProperty(PropertyGetSlider.ImageOnMouse),
                master.GetProperty(PropertyGetSlider.ImageOnLockon));

            slave.PreviousPositionX = master.PreviousPositionX;
            slave.SetProperty(PropertySetSlider.Unlock);
            slave.SetProperty(PropertySetSlider.Show);
        }
        #endregion

        #region internal procedures
        /// <summary>
        /// With bothTracks, the program track is drawn first and then the student track.
        /// </summary>
        private void DrawGraphs(graphType type)
        {
            if ((type & graphType.program) == graphType.program)
            {
                DrawGraph(ref localProgramGraphData, ref programtrackPictureBox, graphType.program);
            }
            if ((type & graphType.student) == graphType.student)
            {
                DrawGraph(ref localStudentGraphData, ref studenttrackPictureBox, graphType.student);
            }
        }

        /// <summary>
        /// Builds a new bitmap the size of the picture box and fills it with one centered vertical
        /// bar per pixel column for the current page. It then swaps the bitmap in and disposes the
        /// old image. With a zero period or no samples, the bitmap stays fully transparent and
        /// clears the track. Exceptions are swallowed; one thrown before the swap leaves the
        /// previous image shown.
        /// </summary>
        private void DrawGraph(ref TGraphData data, ref PictureBox pBox, graphType trackType)
        {
            try
            {
                Bitmap bmp = new Bitmap(pBox.Width, pBox.Height, PixelFormat.Format32bppArgb);
                // The picture box is made visible only once there is data to draw.
                if ((data.iPeriod != 0) && (data.iData.Length != 0))
                {
                    if (pBox.Visible == false)
                        pBox.Visible = true;

                    BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height),
                                                      System.Drawing.Imaging.ImageLockMode.ReadWrite, bmp.PixelFormat);
                    // Example: 6000 samples over a period of 60000 gives 0.1 samples per ms and 10
                    // ms per sample. That makes imgArea_perSample 30000 / 10 / 300 = 10 samples
                    // per column, and page 1 starts at sample 30000 * 0.1 = 3000.
                    int sample_base = data.iData.Length;
                    double sample_perSec = (double)sample_base / data.iPeriod;
                    double imgArea_perSec = (double) data.iPeriod / sample_base;
                    double imgArea_perSample = GRAPHPAGE_DURATION_MS / imgArea_perSec / bmp.Width;
                    long sampleIndex = (long) (graphPage * GRAPHPAGE_DURATION_MS * sample_perSec);

                    // Bars grow up and down from the middle row; with a height of 39 that row is
                    // 19.
                    int measure = bmpData.Height/2;
                    // Two unmanaged per-column buffers, filled in one pass and reused for every
                    // row: bar half-heights and 1 - weight.
                    IntPtr ipPreCalcedSample = Marshal.AllocHGlobal(
                        sizeof(double) * bmp.Width);
                    IntPtr ipImageMeasures = Marshal.AllocHGlobal(
                        sizeof(Int16) * bmp.Width);
                    unsafe
                    {
                        double* ptrPreCalcedSample = (double*)(void*)ipPreCalcedSample;
                        double* changableStart = ptrPreCalcedSample;
                    
                        Int16* ptrImageMeasures = (Int16*)(void*)ipImageMeasures;
                        Int16* changableImageAt = ptrImageMeasures;

                        for (int x = 0; x < bmp.Width; x++)
                        {
                            // Column x reads the sample at x * imgArea_perSample from the page
                            // start; a column past the data or on a zero sample gets no bar.
                            long index = ((long) (x * imgArea_perSample)) + sampleIndex;
                            if ((index < data.iData.Length) &&
                                (data.iData[index] != 0))
                            {
                                // A sample of 16383.5 or more gives full weight, and lower samples
                                // scale linearly.
                                double weight = data.iData[index] / 16383.5;
                                if (weight > 1.0)
                                    weight = 1.0;
                                // Half-height is weight * Height / 2, and adding 0.9 before
                                // truncation rounds most fractions up. Example: weight 0.5 at
                                // height 39 gives 9.75 + 0.9 = 10.65, so the half-height is 10.
                                double weightMeasure = weight * ((double)bmpData.Height/2);

                                *changableImageAt++ = (Int16) (weightMeasure + 0.9);
                                *changableStart++   = 1 - weight;
                            }
                            else
                            {
                                *changableImageAt++ = 0;
                                *changableStart++   = 0;
                            }
                        }

                        unsafe
                        {
                            // Example: balance -60 gives balPerc -0.6, so the program track gets
                            // opacity 0.4 and the student track stays at 1. Balance +100 drops the
                            // student track to 0, which is raised to the floor below.
                            double balPerc = (double) balance / 100;
                            double balanceOpacity = 0;

                            int pG = this.ForeColor.G;
                            int pB = this.ForeColor.B;
                            if (trackType == graphType.program)
                            {
                                if (balPerc >= 0)
                                    balanceOpacity = 1;
                                else
                                    balanceOpacity = balPerc + 1;
                            }
                            else
                            {
                                if (balPerc <= 0)
                                    balanceOpacity = 1;
                                else
                                    balanceOpacity = 1 - balPerc;
                            }

                            // The floor keeps a fully balanced-away track faintly visible instead
                            // of invisible.
                            if (balanceOpacity < 0.05)
                                balanceOpacity = 0.05;

                            // For 32 bpp the stride is Width * 4 bytes, so one running int pointer
                            // walks all rows in order.
                            int* ptrPixelData = (int*)bmpData.Scan0.ToPointer();
                            for (int y = 0; y < bmpData.Height; y++)
                            {
                                // Both per-column buffers are rewound at the start of each row.
                                changableImageAt = ptrImageMeasures;
                                changableStart = ptrPreCalcedSample;

                                for (int x = 0; x < bmpData.Width; x++)
                                {
                                    Int16 measured = *changableImageAt++;
                                    double opacity = *changableStart++;

                                    // A pixel is transparent unless its row lies within measure
                                    // plus or minus the half-height. Inside the bar, it keeps the
                                    // ForeColor blue and green, sets red to 255 * weight, and sets
                                    // alpha to 255 * balanceOpacity. Example: with half-height 10,
                                    // rows 9 through 29 are filled.
                                    if ((measured == 0) || (y < measure - measured) || (y > measure + measured))
                                        *ptrPixelData++ = 0;
                                    else
                                    {
                                        *ptrPixelData++ =
                                            pB + (pG << 8) + ((int)(255 * (1 - opacity)) << 16)
                                               + ((int)(255 * balanceOpacity) << 24);
                                    }
                                }
                            }
                        }
                    }
                    // Bits are unlocked before the bitmap is assigned to the picture box.
                    bmp.UnlockBits(bmpData);
                    Marshal.FreeHGlobal(ipImageMeasures);
                    Marshal.FreeHGlobal(ipPreCalcedSample);
                }
                // The new image is assigned before the old one is disposed, so the picture box
                // never holds a disposed image.
                Image oldImage = pBox.Image;
                pBox.Image = bmp;
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shifts the label by the cursor's offset from the grab point and clamps its left edge to
        /// 8 through 277 minus the label width.
        /// </summary>
        private void moveSlider(int cursorX)
        {
            int newLocation = sliderLabel.Location.X + (cursorX - downLocation);
            if (newLocation < SLIDERLABEL_LEFTLIMIT)
                newLocation = SLIDERLABEL_LEFTLIMIT;

            if (newLocation > SLIDERLABEL_RIGHTLIMIT - sliderLabel.Width)
                newLocation = SLIDERLABEL_RIGHTLIMIT - sliderLabel.Width;
          
            sliderLabel.Location = new Point(newLocation, sliderLabel.Location.Y);
        }

        /// <summary>
        /// Maps a position from 0 to 100000 onto the label's travel. Example: with a width of 15
        /// the span is 277 - 15 - 8 = 254, and 50000 gives 8 + 254 * 50000 / 1000 / 100 = 135.
        /// </summary>
        private void updateSliderLocation(long persentage)
        {
            long newLocation = SLIDERLABEL_LEFTLIMIT +
                (SLIDERLABEL_RIGHTLIMIT - sliderLabel.Width - SLIDERLABEL_LEFTLIMIT) * persentage / 1000 / 100;

            if (newLocation < SLIDERLABEL_LEFTLIMIT)
                newLocation = SLIDERLABEL_LEFTLIMIT;

            if (newLocation > SLIDERLABEL_RIGHTLIMIT - sliderLabel.Width)
                newLocation = SLIDERLABEL_RIGHTLIMIT - sliderLabel.Width;

            sliderLabel.Location = new Point((int) newLocation, sliderLabel.Location.Y);
        }

        /// <summary>
        /// Both cursor sliders receive the same 0 to 100000 value.
        /// </summary>
        private void updateCurrentPositionSliders(long data)
        {
            curPosUpperSlider.SetProperty(PropertySetSlider.CursorLocationX, data);
            curPosLowerSlider.SetProperty(PropertySetSlider.CursorLocationX, data);
        }

        /// <summary>
        /// Redraws only when the balance actually changes and the control is visible; otherwise the
        /// value is just stored for the next draw.
        /// </summary>
        private void updateBalance(long data)
        {
            if (balance != data)
            {
                balance = data;
                if (this.Visible == true)
                    DrawGraphs(graphType.bothTracks);
            }
        }
        #endregion

        /// <summary>
        /// Also switches user interaction on or off for both cursor sliders together.
        /// </summary>
        public bool SeekEnabled
        {
            get
            {
                return seekEnabled;
            }
            set
            {
                seekEnabled = value;
                curPosLowerSlider.ActionEnabled = curPosUpperSlider.ActionEnabled = value;
            }
        }

        #region implements contorl peroperty get & set
        /// <summary>
        /// Only the Text property of PersonalActivityLabel is handled; other combinations are
        /// ignored.
        /// </summary>
        public void SetControlProperty(DGControlType control, DGControlProperty property, string text)
        {
            if (control == DGControlType.PersonalActivityLabel)
            {
                if (property == DGControlProperty.Text)
                {
                    this.personalActivityLabel.Text = text;
                }
            }
        }

        /// <summary>
        /// Shows or hides PersonalActivityLabel; any other control or property is ignored.
        /// </summary>
        public void SetControlProperty(DGControlType control, DGControlProperty property)
        {
            if (control == DGControlType.PersonalActivityLabel)
            {
                if (property == DGControlProperty.Show)
                {
                    this.personalActivityLabel.Visible = true;
                }
                else if (property == DGControlProperty.Hide)
                {
                    this.personalActivityLabel.Visible = false;
                }
            }
        }

        /// <summary>
        /// Does nothing when image1 is null. For the cursor sliders, image1's height sets the
        /// slider height and CURPOS_AREA_MAX sets its travel width.
        /// </summary>
        public void SetProperty(DGControlProperty property, Image image1, Image image2, Image image3, Image image4)
        {
            if (image1 == null)
                return;

            switch (property)
            {
                case DGControlProperty.BackgroundImage :
                    this.BackgroundImage = image1;
                    break;
                case DGControlProperty.CursorUpper :
                    curPosUpperSlider.Initialize(TypeSlider.HorizontalSlider,
                                                 CURPOS_UPPER_DEFAULT_X, CURPOS_UPPER_DEFAULT_Y,
                                                 CURPOS_AREA_MAX, image1.Height,
                                                 image1, image2, image3, image4);
                    break;
                case DGControlProperty.CursorLower :
                    curPosLowerSlider.Initialize(TypeSlider.HorizontalSlider,
                                                 CURPOS_LOWER_DEFAULT_X, CURPOS_LOWER_DEFAULT_Y,
                                                 CURPOS_AREA_MAX, image1.Height,
                                                 image1, image2, image3, image4);
                    break;
            }
        }
        public void SetProperty(DGControlProperty property, string text)
        {
            switch (property)
            {
                case DGControlProperty.CurrentTime :
                    currentTimeLabel.Text = text;
                    break;
                case DGControlProperty.SpeakTime :
                    speakTimeLabel.Text = text;
                    break;
            }
        }
        /// <summary>
        /// Any property other than SpeakTimeVisible hides the label.
        /// </summary>
        public void SetProperty(DGControlType type, DGControlProperty property)
        {
            if (type == DGControlType.SpeakTimeLabel)
            {
                speakTimeLabel.Visible = (DGControlProperty.SpeakTimeVisible == property);
                speakTimeLabel.BringToFront();
            }
        }
        /// <summary>
        /// Balance is handled before the switch because the switch has no Balance case.
        /// </summary>
        public void SetProperty(DGControlProperty property, long valueParameter) // SetCurrentPosition
        {
            if (property == DGControlProperty.Balance)
            {
                updateBalance(valueParameter);
            }

            switch (property)
            {
                case DGControlProperty.CurrentPosition :
                    updateSliderLocation(valueParameter);
                    break;
                case DGControlProperty.CurrentPositionGraph :
                    long prevGraphPage = graphPage;
                    // Example: 75000 ms gives page 2 and a remainder of 15000, so the percentage
                    // is 15000 * 100000 / 30000 = 50000, which is halfway along the page.
                    graphPage = valueParameter / GRAPHPAGE_DURATION_MS;

                    long percentage = ((valueParameter - GRAPHPAGE_DURATION_MS*graphPage)*100 * 1000)/GRAPHPAGE_DURATION_MS;
                    updateCurrentPositionSliders(percentage);
                    // Tracks are redrawn only when the position crosses into a different page;
                    // moves within a page only shift the sliders.
                    if (graphPage != prevGraphPage)
                        DrawGraphs(graphType.bothTracks);
                    break;
            }
        }
        /// <summary>
        /// StoppedEvent puts both cursor sliders back to the page start; graphPage itself is left
        /// unchanged.
        /// </summary>
        public void SetProperty(DGControlProperty property)
        {
            if (property == DGControlProperty.StoppedEvent)
            {
                // reset component to init state
                updateCurrentPositionSliders(0);
            }
        }

        /// <summary>
        /// Replacing one track's data redraws only that track.
        /// </summary>
        public void SetProperty(DGControlProperty property, TGraphData gd)
        {
            switch (property)
            {
                case DGControlProperty.GraphDataProgram :
                    localProgramGraphData = gd;
                    DrawGraphs(graphType.program);
                    break;
                case DGControlProperty.GraphDataStudent:
                    localStudentGraphData = gd;
                    DrawGraphs(graphType.student);
                    break;
            }
        }

        /// <summary>
        /// Inverse of updateSliderLocation: a label at x = 135 with a width of 15 gives (135 - 8) *
        /// 100000 / 254 = 50000. Any other combination returns 0.
        /// </summary>
        public long GetProperty(DGControlType type, DGControlProperty property)
        {
            long lval = 0;
            if ((type == DGControlType.CurrentPositionSlider) &&
                (property == DGControlProperty.LocationX))
            {
                lval = (sliderLabel.Location.X - SLIDERLABEL_LEFTLIMIT) * 100 * 1000 /
                    (SLIDERLABEL_RIGHTLIMIT - sliderLabel.Width - SLIDERLABEL_LEFTLIMIT);
            }

            return lval;
        }

        /// <summary>
        /// Converts the upper slider's place into milliseconds on the current page; unknown types
        /// return 0.
        /// </summary>
        public long GetProperty(DGControlType type)
        {
            long l = 0;

            switch (type)
            {
                case DGControlType.CurrentPositionSliderMouseMovedBoth: // master = upper
                    // While dragging, DeltaValue is added after scaling by 100000 / 300. Example:
                    // cursor 50000 plus a delta of 30 gives 60000, and on page 2 that becomes
                    // 60000 + 30000 * 60000 / 100000 = 78000 ms.
                    l = curPosUpperSlider.GetPropertyLong(PropertyGetSlider.CursorLocationX) +
                        (curPosUpperSlider.DeltaValue*100000/CURPOS_AREA_MAX);
                    l = graphPage * GRAPHPAGE_DURATION_MS + GRAPHPAGE_DURATION_MS * l/100000;
                    break;
                case DGControlType.CurrentPositionSliderMouseUpBoth:     // master = upper
                    // After release, the cursor location alone already includes the drag.
                    l = curPosUpperSlider.GetPropertyLong(PropertyGetSlider.CursorLocationX);
                    l = graphPage * GRAPHPAGE_DURATION_MS + GRAPHPAGE_DURATION_MS * l/100000;
                    break;
            }

            return l;
        }
        #endregion
    }


    /// <summary>
    /// MyEventArgs : 디스플레이 컨트롤에서 외부로 전달할 이벤트 정보를 제공하는 클래스.
    /// </summary>
    public class MyEventArgs : EventArgs
    { 
        /// <summary>
        /// Carries which event happened and which part of the control raised it.
        /// </summary>
        private EventTypeDisplayGraph eventType; 
        private DGControlType control;
        
        public MyEventArgs(EventTypeDisplayGraph type, DGControlType localControl)
        { 
            eventType = type;
            control   = localControl;
        } 

        public EventTypeDisplayGraph Event
        { 
            get { return eventType; } 
            set { eventType = value; }
        }

        public DGControlType Control
        {
            get { return control; }
            set { control   = value; }
        }
    }
}
