/*
 * Hosts four SliderButton controls and four labels on a transparent, double-buffered panel and
 * turns slider gestures into EventDisplayBasic notifications. Each notification carries a control
 * type, an event type and a long value. The two tabulator sliders report scaled positions when
 * released. The upper and lower current-position sliders act as a coupled pair: whichever one the
 * user grabs hides and slaves the other and passes its movement across, and on release it copies
 * its position back before showing the other again. Callers supply slider images through
 * SetControlImage and drive positions, visibility and label text through the SetControlProperty
 * overloads, of which only the text overload marshals itself onto the UI thread.
 */
namespace BasicDisplayControl
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using SliderControl;

	public class CtrlDisplayBasic : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised only through OnMyEvent, with this control as sender.
		/// </summary>
		public event DisplayBasicEventHandler EventDisplayBasic;

		/// <summary>
		/// Backing value for SeekEnabled; the sliders keep their own ActionEnabled copies, which
		/// the setter updates.
		/// </summary>
		private bool seekEnabled;
		/// <summary>
		/// Value sent with events that carry no position, such as SeekStart and the right-button
		/// releases.
		/// </summary>
		private const long NOPARAM = -1;

		/// <summary>
		/// Divisor that scales tabulator slider values on release; GetControlProperty also reports
		/// it as the display width.
		/// </summary>
		private const int TABULATOR_AREA_MAX = 302;
		/// <summary>
		/// Divisor that rescales a current-position slider's DeltaValue in Move events.
		/// </summary>
		private const int CURPOS_AREA_MAX = 303;
		/// <summary>
		/// Offset added or subtracted when the tab sliders' areas are recomputed on double-clicks.
		/// </summary>
		private const int TABULATOR_WIDTH = 6;

		private const int TABULATOR_LEFT_DEFAULT_X = 4;
		private const int TABULATOR_LEFT_DEFAULT_Y = 55;
	    private const int TABULATOR_LEFT_AREA_DEFAULT_WIDTH = 302;
		private const int TABULATOR_LEFT_AREA_DEFAULT_HEIGHT = 16;
	    /// <summary>
	    /// Width of the left tab image, stored by SetControlImage and subtracted from MaxImageWidth
	    /// on release; it stays 0 until that image is supplied.
	    /// </summary>
	    private int tabulatorLeftWidth;

		private const int TABULATOR_RIGHT_DEFAULT_X = 312;
		private const int TABULATOR_RIGHT_DEFAULT_Y = 55;
		private const int TABULATOR_RIGHT_AREA_DEFAULT_WIDTH = 0;
		private const int TABULATOR_RIGHT_AREA_DEFAULT_HEIGHT = 16;
	    /// <summary>
	    /// Width of the right tab image, used the same way in the right tab's release calculation.
	    /// </summary>
	    private int tabulatorRightWidth;

		private const int CURPOS_UPPER_DEFAULT_X = 5;
		private const int CURPOS_UPPER_DEFAULT_Y = 41;
        private const int CURPOS_UPPER_AREA_DEFAULT_WIDTH = 303;
		private const int CURPOS_UPPER_AREA_DEFAULT_HEIGHT = 10;

		private const int CURPOS_LOWER_DEFAULT_X = 5;
		private const int CURPOS_LOWER_DEFAULT_Y = 75;
        private const int CURPOS_LOWER_AREA_DEFAULT_WIDTH = 303;
		private const int CURPOS_LOWER_AREA_DEFAULT_HEIGHT = 10;

		private SliderControl.SliderButton tabLeftSlider;
		private SliderControl.SliderButton tabRightSlider;

		/// <summary>
		/// The upper and lower sliders are coupled through SlaveModeOn, SlaveModeMove and
		/// SlaveModeOff, each acting as master while the user drags it.
		/// </summary>
		private SliderControl.SliderButton curPosUpperSlider;
		private SliderControl.SliderButton curPosLowerSlider;

		private System.Windows.Forms.Label currentTimeLabel;

		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label personalActivityLabel;
		private System.Windows.Forms.Label personalActivityStateLabel;
		private System.Windows.Forms.Label speakTimeLabel;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The sliders are built here, not in InitializeComponent: each gets its own handler, is
		/// added to Controls and starts hidden, and only the left tab slider has AnimateTimer set.
		/// </summary>
		public CtrlDisplayBasic()
		{
			InitializeComponent();

			// Clears the label so nothing shows until a CurrentTime text arrives.
			currentTimeLabel.Text = null;

			tabLeftSlider = new SliderButton();
			tabLeftSlider.Name = "Left tab slider";
			tabLeftSlider.TabIndex = 2;
			tabLeftSlider.EventSlider += new SliderControl.MyEventHandler(tabLeftSlider_EventSlider);
			Controls.Add(tabLeftSlider); 
			tabLeftSlider.Visible = false;
			tabLeftSlider.Parent = this;
			tabLeftSlider.SetProperty(SliderControl.PropertySetSlider.AnimateTimer);

			tabRightSlider = new SliderButton();
			tabRightSlider.Name = "Right tab slider";
			tabRightSlider.TabIndex = 3;
			tabRightSlider.EventSlider += new SliderControl.MyEventHandler(tabRightSlider_EventSlider);
			Controls.Add(tabRightSlider); 
			tabRightSlider.Visible = false;
			tabRightSlider.Parent = this;

			curPosUpperSlider = new SliderButton();
			curPosUpperSlider.Name = "Current position upper";
			curPosUpperSlider.TabIndex = 3;
			curPosUpperSlider.EventSlider += new SliderControl.MyEventHandler(curPosUpperSlider_EventSlider);
			Controls.Add(curPosUpperSlider); 
			curPosUpperSlider.Visible = false;
			curPosUpperSlider.Parent = this;

			curPosLowerSlider = new SliderButton();
			curPosLowerSlider.Name = "Current position lower";
			curPosLowerSlider.TabIndex = 4;
			curPosLowerSlider.EventSlider += new SliderControl.MyEventHandler(curPosLowerSlider_EventSlider);
			Controls.Add(curPosLowerSlider); 
			curPosLowerSlider.Visible = false;
			curPosLowerSlider.Parent = this;

            // SupportsTransparentBackColor must be on before BackColor can be Transparent, which
            // WinForms otherwise rejects with an exception; DoubleBuffer with AllPaintingInWmPaint
            // reduces flicker while sliders move.
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            BackColor = Color.Transparent;
        }

		/// <summary>
		/// Disposes the container that owns toolTip1; child controls in Controls are disposed by
		/// the base class.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing )
			{
				if(components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays the labels out at fixed pixel positions in a 325 x 123 control; the two
		/// personal-activity labels and the speak-time label start hidden until SetControlProperty
		/// shows them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.currentTimeLabel = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.personalActivityLabel = new System.Windows.Forms.Label();
			this.personalActivityStateLabel = new System.Windows.Forms.Label();
			this.speakTimeLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// currentTimeLabel
			//             
			this.currentTimeLabel.BackColor = System.Drawing.Color.Transparent;
			this.currentTimeLabel.Location = new System.Drawing.Point(264, 8);
			this.currentTimeLabel.Name = "currentTimeLabel";
			this.currentTimeLabel.Size = new System.Drawing.Size(48, 16);
			this.currentTimeLabel.TabIndex = 0;
			this.currentTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// personalActivityLabel
			// 
			this.personalActivityLabel.AutoSize = true;
			this.personalActivityLabel.BackColor = System.Drawing.Color.Transparent;
			this.personalActivityLabel.Location = new System.Drawing.Point(5, 8);
			this.personalActivityLabel.Name = "personalActivityLabel";
			this.personalActivityLabel.Size = new System.Drawing.Size(0, 16);
			this.personalActivityLabel.TabIndex = 1;
			this.personalActivityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.personalActivityLabel.Visible = false;
			// 
			// personalActivityStateLabel
			// 
			this.personalActivityStateLabel.AutoSize = true;
			this.personalActivityStateLabel.BackColor = System.Drawing.Color.Transparent;
			this.personalActivityStateLabel.Location = new System.Drawing.Point(25, 8);
			this.personalActivityStateLabel.Name = "personalActivityStateLabel";
			this.personalActivityStateLabel.Size = new System.Drawing.Size(0, 16);
			this.personalActivityStateLabel.TabIndex = 2;
			this.personalActivityStateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.personalActivityStateLabel.Visible = false;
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
			// 
			// CtrlDisplayBasic
			// 
			this.Controls.Add(this.speakTimeLabel);
			this.Controls.Add(this.personalActivityStateLabel);
			this.Controls.Add(this.personalActivityLabel);
			this.Controls.Add(this.currentTimeLabel);
			this.Name = "CtrlDisplayBasic";
			this.Size = new System.Drawing.Size(325, 123);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The setter enables or disables user actions on all four sliders at once; the getter
		/// returns only the last value set, not the sliders' own state.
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
				
				curPosLowerSlider.ActionEnabled	= curPosUpperSlider.ActionEnabled = value;
				tabLeftSlider.ActionEnabled	= tabRightSlider.ActionEnabled = value;
			}
		}

		/// <summary>
		/// Forwards to the lower current-position slider only; the upper slider's timer is left as
		/// it is.
		/// </summary>
		public bool StudentTrackAnimateTimer
		{
			get
			{
				return curPosLowerSlider.AnimateTimer;
			}
			set
			{
				curPosLowerSlider.AnimateTimer = value;
			}
		}

		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		protected virtual void OnMyEvent(MyEventArgs e)
		{
			if (EventDisplayBasic != null)
				EventDisplayBasic(this, e);
		}

		/// <summary>
		/// Only Release is reported; other gestures on the left tab are ignored.
		/// </summary>
		private void tabLeftSlider_EventSlider(object obj, SliderControl.MyEventArgs e)
		{
			if (e.Event == EventTypeSlider.Release)
			{
				// Scales the slider's previous value by the usable track width (MaxImageWidth
				// minus the tab image width) over 302, multiplying first so the long division
				// keeps precision; a value of 50000 with a usable width of 296 gives 14800000 /
				// 302 = 49006.
				long tabulatorParameter = tabLeftSlider.GetPropertyLong(
					PropertyGetSlider.PreviousPositionValue) * 
					(tabLeftSlider.GetProperty(PropertyGetSlider.MaxImageWidth) - tabulatorLeftWidth) /
					TABULATOR_AREA_MAX;

				OnMyEvent(new MyEventArgs(DBControlType.TabulatorLeft, EventTypeDisplayBasic.LeftTabMoved, tabulatorParameter));
			}
		}
		
		/// <summary>
		/// Double-clicks reshape slider areas from the other tab's edges and raise nothing; only
		/// Release raises an event.
		/// </summary>
		private void tabRightSlider_EventSlider(object obj, SliderControl.MyEventArgs e)
		{
			switch (e.Event)
			{
				case EventTypeSlider.MouseDoubleClick:
					// Confines the right tab to start at the left tab's right edge; with that edge
					// at 100 the arguments are 100, 218 and 212.
					tabRightSlider.SetProperty(PropertySetSlider.Area, 
						tabLeftSlider.GetProperty(PropertyGetSlider.RightEdgeX),
						TABULATOR_RIGHT_DEFAULT_X - tabLeftSlider.GetProperty(PropertyGetSlider.RightEdgeX) + TABULATOR_WIDTH, 
						TABULATOR_RIGHT_DEFAULT_X - tabLeftSlider.GetProperty(PropertyGetSlider.RightEdgeX));
					break;
				case EventTypeSlider.MouseRightButtonDoubleClick:
					// Sums how far each tab sits from its default X; with the left tab's right
					// edge at 100 (default 4) and the right tab's left edge at 300 (default 312),
					// this gives 96 - 12 = 84, so the left area becomes 4, 84, 78.
					int i = tabLeftSlider.GetProperty(PropertyGetSlider.RightEdgeX) - tabLeftSlider.GetProperty(PropertyGetSlider.DefaultX) + 
						tabRightSlider.GetProperty(PropertyGetSlider.LeftEdgeX) - tabRightSlider.GetProperty(PropertyGetSlider.DefaultX);
					tabLeftSlider.SetProperty(PropertySetSlider.Area, TABULATOR_LEFT_DEFAULT_X, i, i - TABULATOR_WIDTH);
					break;
				case EventTypeSlider.Release:
					// The usable width scales the previous value, then 100000 * (302 - usable
					// width) / 302 is added on top; a value of 50000 with a usable width of 296
					// gives 49006 + 1986 = 50992.
					long tabulatorWidth = tabRightSlider.GetProperty(PropertyGetSlider.MaxImageWidth) - tabulatorRightWidth;
					long bigTabLeftDelta = TABULATOR_AREA_MAX - tabulatorWidth;
					long tabulatorLeftParameter =  tabRightSlider.GetPropertyLong(
						PropertyGetSlider.PreviousPositionValue) * tabulatorWidth / TABULATOR_AREA_MAX;
					long tabulatorRightParameter = 100000 * bigTabLeftDelta / TABULATOR_AREA_MAX +
						tabulatorLeftParameter;

					OnMyEvent(new MyEventArgs(DBControlType.TabulatorRight, EventTypeDisplayBasic.RightTabMoved, 
						tabulatorRightParameter));
					break;
			}
		}

		/// <summary>
		/// Inside this class, the hidden lower slider is shown again only through SlaveModeOff,
		/// which is reached from Release or MouseRightButtonRelease.
		/// </summary>
		private void curPosUpperSlider_EventSlider(object obj, SliderControl.MyEventArgs e)
		{
			switch (e.Event)
			{
				case EventTypeSlider.Engage:
					SlaveModeOn(ref curPosLowerSlider);

					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.SeekStart, NOPARAM));
					break;
				case EventTypeSlider.Move:
					SlaveModeMove(ref curPosUpperSlider, ref curPosLowerSlider);

					// Reports the live position as the previous value plus DeltaValue rescaled by
					// 100000 / 303; a previous value of 20000 and a delta of 30 give 20000 +
					// 3000000 / 303 = 29900.
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.CurrentPositionMoving, 
						curPosUpperSlider.GetPropertyLong(PropertyGetSlider.PreviousPositionValue) + 
						curPosUpperSlider.DeltaValue * 100000 / CURPOS_AREA_MAX));
					break;
				case EventTypeSlider.Release:
					SlaveModeOff(ref curPosUpperSlider, ref curPosLowerSlider);

					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.NewPosition, 
						curPosUpperSlider.GetPropertyLong(PropertyGetSlider.PreviousPositionValue)));
					break;
				case EventTypeSlider.MouseRightButtonRelease:
					SlaveModeOff(ref curPosUpperSlider, ref curPosLowerSlider);

					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.CurrentPositionUpperRightMouseUp,
						NOPARAM));break;
				case EventTypeSlider.MouseLeftButtonDoubleClick:
					// SeekStart is raised first, so listeners see a seek begin before the
					// NewPosition that follows in the same call.
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.SeekStart, NOPARAM));
					long tempCurPos1 = curPosUpperSlider.GetPropertyLong(PropertyGetSlider.Position);
					// The slider's own Position is written back to it and to the lower slider, so
					// both show the same place.
					curPosUpperSlider.SetProperty(PropertySetSlider.Position, tempCurPos1);
					curPosLowerSlider.SetProperty(PropertySetSlider.Position, tempCurPos1);
					
					OnMyEvent(new MyEventArgs(DBControlType.CurPosUpper, EventTypeDisplayBasic.NewPosition,
						curPosUpperSlider.GetPropertyLong(PropertyGetSlider.Position)));
					break;
			}
		}

		/// <summary>
		/// Mirrors the upper handler with the roles swapped: the upper slider becomes the slave,
		/// and events carry CurPosLower.
		/// </summary>
		private void curPosLowerSlider_EventSlider(object obj, SliderControl.MyEventArgs e)
		{
			switch (e.Event)
			{
				case EventTypeSlider.Engage:
					SlaveModeOn(ref curPosUpperSlider);

					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.SeekStart, NOPARAM));
					break;
				case EventTypeSlider.Move:
					SlaveModeMove(ref curPosLowerSlider, ref curPosUpperSlider);

					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.CurrentPositionMoving, 
						curPosLowerSlider.GetPropertyLong(PropertyGetSlider.PreviousPositionValue) + 
						curPosLowerSlider.DeltaValue * 100000 / CURPOS_AREA_MAX));
					break;
				case EventTypeSlider.Release:
					SlaveModeOff(ref curPosLowerSlider, ref curPosUpperSlider);

					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.NewPosition, 
						curPosLowerSlider.GetPropertyLong(PropertyGetSlider.PreviousPositionValue)));
					break;
				case EventTypeSlider.MouseRightButtonRelease:
					SlaveModeOff(ref curPosLowerSlider, ref curPosUpperSlider);

					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.CurrentPositionLowerRightMouseUp,
						NOPARAM));break;
				case EventTypeSlider.MouseLeftButtonDoubleClick:
					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.SeekStart, NOPARAM));
					long tempCurPos2 = curPosLowerSlider.GetPropertyLong(PropertyGetSlider.Position);
					curPosUpperSlider.SetProperty(PropertySetSlider.Position,tempCurPos2);
					curPosLowerSlider.SetProperty(PropertySetSlider.Position, tempCurPos2);
					
					OnMyEvent(new MyEventArgs(DBControlType.CurPosLower, EventTypeDisplayBasic.NewPosition,
						curPosLowerSlider.GetPropertyLong(PropertyGetSlider.Position)));
					break;
			}
		}

		/// <summary>
		/// image1 is required: its Width is stored for the tab sliders and its Height sets each
		/// slider's height. A null image1 returns with no change, and control types without a case
		/// are ignored.
		/// </summary>
		public void SetControlImage(DBControlType control, Image image1, Image image2, Image image3, Image image4)
		{
			if (image1 == null)
				return;

			switch (control)
			{
				case DBControlType.TabulatorLeft:
				    tabulatorLeftWidth = image1.Width;
					tabLeftSlider.Initialize(TypeSlider.RIGHT,
						TABULATOR_LEFT_DEFAULT_X, TABULATOR_LEFT_DEFAULT_Y, 
						TABULATOR_LEFT_AREA_DEFAULT_WIDTH, 
						image1.Height,
						image1, image2, image3, image4);
					break;
				case DBControlType.TabulatorRight:
				    tabulatorRightWidth = image1.Width;
					tabRightSlider.Initialize(TypeSlider.RIGHT,
						TABULATOR_RIGHT_DEFAULT_X, TABULATOR_RIGHT_DEFAULT_Y,
						TABULATOR_RIGHT_AREA_DEFAULT_WIDTH,
						image1.Height,
						image1, image2, image3, image4);
					break;
				case DBControlType.CurPosUpper:
					curPosUpperSlider.Initialize(TypeSlider.RIGHT,
						CURPOS_UPPER_DEFAULT_X, CURPOS_UPPER_DEFAULT_Y,
						CURPOS_UPPER_AREA_DEFAULT_WIDTH,
						image1.Height,
						image1, image2, image3, image4);
					break;
				case DBControlType.CurPosLower:
					curPosLowerSlider.Initialize(TypeSlider.RIGHT,
						CURPOS_LOWER_DEFAULT_X, CURPOS_LOWER_DEFAULT_Y,
						CURPOS_LOWER_AREA_DEFAULT_WIDTH, 
						image1.Height,
						image1, image2, image3, image4);
					// Only the lower slider also receives image2 as its MCImage.
					curPosLowerSlider.SetProperty(PropertySetSlider.MCImage, image2);
					break;
				case DBControlType.BackgroundImage:
					BackgroundImage = image1;
					break;
			}
		}

		/// <summary>
		/// Applies state-only settings, and a property that doesn't match the control's listed
		/// options is ignored. There is no InvokeRequired check, so like any WinForms control
		/// access it belongs on the UI thread.
		/// </summary>
		public void SetControlProperty(
			DBControlType control, 
			DBControlProperty property)
		{
			switch (control)
			{
				case DBControlType.TabulatorLeft:
					if (property == DBControlProperty.ResetLeftTabulator)
					{
						// The left reset goes to 0, while the right reset below uses 100000.
						tabLeftSlider.SetProperty(PropertySetSlider.Position, 0);
					}
					if (property == DBControlProperty.Hide)
					{
						tabLeftSlider.SetProperty(PropertySetSlider.Hide);
					}
					if (property == DBControlProperty.Show)
					{
						tabLeftSlider.SetProperty(PropertySetSlider.Show);
					}
					break;
				case DBControlType.TabulatorRight:
					if (property == DBControlProperty.ResetRightTabulator)
					{
						tabRightSlider.SetProperty(PropertySetSlider.Position, 100000);
					}
					if (property == DBControlProperty.Hide)
					{
						tabRightSlider.SetProperty(PropertySetSlider.Hide);
					}
					if (property == DBControlProperty.Show)
					{
						tabRightSlider.SetProperty(PropertySetSlider.Show);
					}
					break;
				case DBControlType.PersonalActivityLabel:
					if (property == DBControlProperty.Show)
					{
						personalActivityLabel.Visible = true;
					}
					if (property == DBControlProperty.Hide)
					{
						personalActivityLabel.Visible = false;
					}
					break;
				case DBControlType.PersonalActivityStateLabel:
					if (property == DBControlProperty.Show)
					{
						personalActivityStateLabel.Visible = true;
					}
					if (property == DBControlProperty.Hide)
					{
						personalActivityStateLabel.Visible = false;
					}
					break;
				// Resets both position sliders together so the coupled pair stays aligned.
				case DBControlType.BothCurPos:
					if (property == DBControlProperty.ResetBothCurPos)
					{
						curPosLowerSlider.SetProperty(PropertySetSlider.Position, 0);
						curPosUpperSlider.SetProperty(PropertySetSlider.Position, 0);
					}
					break;
				case DBControlType.SpeakTimeLabel:
					if (property == DBControlProperty.SpeakTimeVisible)
					{
						speakTimeLabel.Visible = true;
					}
					if (property == DBControlProperty.SpeakTimeInVisible)
					{
						speakTimeLabel.Visible = false;
					}

					break;
			}
		}

		/// <summary>
		/// Matches the text overload's signature so Invoke can call it back on the UI thread.
		/// </summary>
		private delegate void delegateSetControlProperty(DBControlType control,
			DBControlProperty property, string text);

		/// <summary>
		/// Text updates may come from any thread; Invoke blocks the caller until the UI thread has
		/// applied them.
		/// </summary>
		public void SetControlProperty(
			DBControlType control, 
			DBControlProperty property, string text)
		{
			// Test if call is coming for another thread, if so, 
			// we need to call Invoke
			if(this.InvokeRequired)
			{
				this.Invoke(
					new delegateSetControlProperty(
					this.SetControlProperty), 
					new object[] { control, property, text }); 
				return; // Don't do any more after called Invoke
			}
			// Both switches run: the first handles text properties and the second only Tooltip, so
			// a single call changes at most one thing.
			switch (control)
			{
				case DBControlType.CurrentTimeLabel:
					if (property == DBControlProperty.CurrentTime)
					{
						currentTimeLabel.Text = text;
					}
					break;
				case DBControlType.SpeakTimeLabel:
					if (property == DBControlProperty.SpeakTime)
					{
						speakTimeLabel.Text = text;
					}
					break;
				case DBControlType.PersonalActivityLabel:
					if (property == DBControlProperty.Text)
					{
						personalActivityLabel.Text = text;
					}
					break;
				case DBControlType.PersonalActivityStateLabel:
					if (property == DBControlProperty.Text)
					{
						personalActivityStateLabel.Text = text;
					}
					break;
			}
			if (property == DBControlProperty.Tooltip)
			{
				switch (control)
				{
					case DBControlType.CurPosUpper:
						curPosUpperSlider.Tooltip = text;
						break;
					case DBControlType.CurPosLower:
						curPosLowerSlider.Tooltip = text;
						break;
					case DBControlType.TabulatorLeft:
						tabLeftSlider.Tooltip = text;
						break;
					case DBControlType.TabulatorRight:
						tabRightSlider.Tooltip = text;
						break;
					case DBControlType.CurrentTimeLabel:
						// A Label has no tooltip property of its own, so the shared ToolTip
						// component attaches the text.
						toolTip1.SetToolTip(currentTimeLabel, text);
						break;
				}
			}
		}

		/// <summary>
		/// Sets positions with no InvokeRequired check; BothCurPos moves the pair together, and any
		/// other combination is ignored.
		/// </summary>
		public void SetControlProperty(DBControlType control, DBControlProperty property, long data)
		{
			switch (control)
			{
				case DBControlType.BothCurPos:
					if (property == DBControlProperty.Position)
					{
						curPosLowerSlider.SetProperty(PropertySetSlider.Position, data);
						curPosUpperSlider.SetProperty(PropertySetSlider.Position, data);
					}
					break;
				case DBControlType.TabulatorLeft:
					if (property == DBControlProperty.Position)
					{
						tabLeftSlider.SetProperty(PropertySetSlider.Position, data);
					}
					break;
				case DBControlType.TabulatorRight:
					if (property == DBControlProperty.Position)
					{
						tabRightSlider.SetProperty(PropertySetSlider.Position, data);
					}
					break;
			}
		}

		/// <summary>
		/// Being static, it can be called without an instance; it returns 302 for Display and Width
		/// and 0 for every other combination.
		/// </summary>
		public static long GetControlProperty(DBControlType control, DBControlProperty property)
		{
			long exitValue = 0;

			if ((control == DBControlType.Display) &&
				(property == DBControlProperty.Width))
			{
				exitValue = TABULATOR_AREA_MAX;
			}

			return exitValue;
		}

		/// <summary>
		/// Hides the slave before slaving it, so only the slider being dragged is visible during
		/// the gesture.
		/// </summary>
		private static void SlaveModeOn(ref SliderButton slave)
		{
			slave.SetProperty(PropertySetSlider.Hide);
			slave.SetProperty( PropertySetSlider.SlavedOn);
		}

		/// <summary>
		/// Copies the master's DeltaValue so the slave follows each Move step.
		/// </summary>
		private static void SlaveModeMove(ref SliderButton master, ref SliderButton slave)
		{
			slave.DeltaValue = master.DeltaValue;
		}

		/// <summary>
		/// Copies the master's previous and current X into the slave, plus its PreviousPositionX,
		/// before ending slave mode and showing it, so the slave reappears where the master was
		/// released.
		/// </summary>
		private static void SlaveModeOff(ref SliderButton master, ref SliderButton slave)
		{
			slave.SetProperty(PropertySetSlider.PreviousPositionX, 
				master.GetProperty(PropertyGetSlider.PreviousPositionX),
				master.GetProperty(PropertyGetSlider.CurrentPositionX));
			slave.PreviousPositionX = master.PreviousPositionX;

			slave.SetProperty(PropertySetSlider.SlavedOff);

			slave.SetProperty(PropertySetSlider.Show);
		}
	}
}
