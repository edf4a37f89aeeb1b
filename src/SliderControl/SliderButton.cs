namespace SliderControl
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A slider that covers its whole track and draws its thumb image in it. Positions are values on
    /// the scale 0..100000 over the thumb's travel in pixels; X figures are in the parent's pixels.
    /// A slaved slider ignores the mouse and follows its master through DeltaValue and
    /// PreviousPositionX.
    /// </summary>
    public class SliderButton : System.Windows.Forms.Control
    {
        public event MyEventHandler EventSlider;

        /// <summary>
        /// End of the position scale.
        /// </summary>
        private const long VALUE_MAX = 100000;
        /// <summary>
        /// How long the thumb shows each of its two animation pictures.
        /// </summary>
        private const int ANIMATE_INTERVAL = 500;

        /// <summary>
        /// Thumb images: normal, under the mouse, while dragged, while ActionEnabled is false.
        /// </summary>
        private Image[] images = new Image[4];
        private Image mcImage;
        private int travel;
        /// <summary>
        /// Offsets of the thumb and of its committed place from the track's left end, in pixels.
        /// </summary>
        private int thumbX;
        private int previousX;
        private long previousValue;
        /// <summary>
        /// Value of the spot last double-clicked with the left button.
        /// </summary>
        private long clickedValue;
        /// <summary>
        /// Where inside the thumb the drag took hold.
        /// </summary>
        private int grabX;
        private bool dragging;
        private bool mouseOver;
        private bool slaved;
        private bool actionEnabled;
        private bool animateShown;
        /// <summary>
        /// Indexes into images of the pictures shown under the mouse and while locked.
        /// </summary>
        private int imageOnMouse = 1;
        private int imageOnLockon = 2;
        private string tooltip;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer animateTimer;

        public SliderButton()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.animateTimer = new System.Windows.Forms.Timer(this.components);
            this.animateTimer.Interval = ANIMATE_INTERVAL;
            this.animateTimer.Tick += new EventHandler(this.animateTimer_Tick);

            this.SetStyle(ControlStyles.UserPaint |
                          ControlStyles.SupportsTransparentBackColor |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.DoubleBuffer, true);
            this.BackColor = Color.Transparent;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the slider at (x, y), the thumb's width plus travel wide, with its thumb at value
        /// 0, and shows it. A null image2, image3 or image4 falls back to image1.
        /// </summary>
        public void Initialize(TypeSlider type, int x, int y, int travel, int height,
            Image image1, Image image2, Image image3, Image image4)
        {
            this.images = new Image[] { image1, image2 ?? image1, image3 ?? image1, image4 ?? image1 };
            this.travel = travel;
            this.Bounds = new Rectangle(x, y, image1.Width + travel, height);
            this.thumbX = this.previousX = 0;
            this.previousValue = 0;
            this.Visible = true;
            this.Redraw();
        }

        /// <summary>
        /// Pixels from PreviousPositionX to the thumb. Setting it moves the thumb, kept inside the
        /// travel, without committing the place.
        /// </summary>
        public int DeltaValue
        {
            get { return this.thumbX - this.previousX; }
            set
            {
                this.thumbX = this.InTravel(this.previousX + value);
                this.Redraw();
            }
        }

        /// <summary>
        /// The committed X. Setting it puts the thumb there and commits it.
        /// </summary>
        public int PreviousPositionX
        {
            get { return this.Left + this.previousX; }
            set { this.Commit(value - this.Left, value - this.Left); }
        }

        /// <summary>
        /// While false the slider ignores the mouse and shows its fourth image.
        /// </summary>
        public bool ActionEnabled
        {
            get { return this.actionEnabled; }
            set
            {
                this.actionEnabled = value;
                this.Redraw();
            }
        }

        /// <summary>
        /// While on, the thumb alternates with MCImage; nothing shows without one.
        /// </summary>
        public bool AnimateTimer
        {
            get { return this.animateTimer.Enabled; }
            set
            {
                this.animateTimer.Enabled = value;
                this.animateShown = false;
                this.Redraw();
            }
        }

        public string Tooltip
        {
            get { return this.tooltip; }
            set
            {
                this.tooltip = value;
                this.toolTip1.SetToolTip(this, value);
            }
        }

        public void SetProperty(PropertySetSlider property)
        {
            switch (property)
            {
                case PropertySetSlider.Show:
                    this.Visible = true;
                    break;
                case PropertySetSlider.Hide:
                    this.Visible = false;
                    break;
                case PropertySetSlider.SlavedOn:
                    this.slaved = true;
                    break;
                case PropertySetSlider.SlavedOff:
                    this.slaved = false;
                    break;
                case PropertySetSlider.AnimateTimer:
                    this.AnimateTimer = true;
                    break;
            }
            this.Redraw();
        }

        /// <summary>
        /// Position puts the thumb at the value and commits it.
        /// </summary>
        public void SetProperty(PropertySetSlider property, long value)
        {
            if (property == PropertySetSlider.Position)
            {
                this.thumbX = this.previousX = (int) (value * this.travel / VALUE_MAX);
                this.previousValue = value;
                this.Redraw();
            }
        }

        /// <summary>
        /// Area: a new track at left X a, b wide, with a travel of c. The thumb keeps its place on
        /// screen as far as the new travel reaches.
        /// </summary>
        public void SetProperty(PropertySetSlider property, int a, int b, int c)
        {
            if (property == PropertySetSlider.Area)
            {
                int thumbScreenX = this.Left + this.thumbX;
                int previousScreenX = this.Left + this.previousX;
                this.travel = c;
                this.Bounds = new Rectangle(a, this.Top, b, this.Height);
                this.thumbX = this.InTravel(thumbScreenX - a);
                this.previousX = this.InTravel(previousScreenX - a);
                this.previousValue = this.ToValue(this.previousX);
                this.Redraw();
            }
        }

        /// <summary>
        /// PreviousPositionX: a is the committed X and b the thumb's X. CursorImage: a is the
        /// image shown under the mouse and b the one shown while locked.
        /// </summary>
        public void SetProperty(PropertySetSlider property, int a, int b)
        {
            switch (property)
            {
                case PropertySetSlider.PreviousPositionX:
                    this.Commit(a - this.Left, b - this.Left);
                    break;
                case PropertySetSlider.CursorImage:
                    this.imageOnMouse = a;
                    this.imageOnLockon = b;
                    break;
            }
        }

        /// <summary>
        /// MCImage: the picture that the thumb alternates with while AnimateTimer is on.
        /// </summary>
        public void SetProperty(PropertySetSlider property, Image image)
        {
            if (property == PropertySetSlider.MCImage)
            {
                this.mcImage = image;
            }
        }

        public int GetProperty(PropertyGetSlider property)
        {
            switch (property)
            {
                case PropertyGetSlider.LeftEdgeX:
                case PropertyGetSlider.CurrentPositionX:
                    return this.Left + this.thumbX;
                case PropertyGetSlider.RightEdgeX:
                    return this.Left + this.thumbX + this.ThumbWidth;
                case PropertyGetSlider.DefaultX:
                    // The X of value 0: Initialize's x, or the last Area's.
                    return this.Left;
                case PropertyGetSlider.MaxImageWidth:
                    return this.Width;
                case PropertyGetSlider.PreviousPositionX:
                    return this.PreviousPositionX;
                case PropertyGetSlider.ImageOnMouse:
                    return this.imageOnMouse;
                case PropertyGetSlider.ImageOnLockon:
                    return this.imageOnLockon;
            }
            return 0;
        }

        /// <summary>
        /// PreviousPositionValue (CursorLocationX) is the committed value; Position is the value of
        /// the spot last double-clicked.
        /// </summary>
        public long GetPropertyLong(PropertyGetSlider property)
        {
            switch (property)
            {
                case PropertyGetSlider.PreviousPositionValue:
                    return this.previousValue;
                case PropertyGetSlider.Position:
                    return this.clickedValue;
            }
            return 0;
        }

        /// <summary>
        /// The value is recomputed only when the committed place changes, so a value set by the
        /// owner stays exact while the thumb is not moved.
        /// </summary>
        private void Commit(int committedX, int thumbX)
        {
            if (committedX != this.previousX)
            {
                this.previousValue = this.ToValue(committedX);
            }
            this.previousX = committedX;
            this.thumbX = thumbX;
            this.Redraw();
        }

        private long ToValue(int x)
        {
            if (this.travel <= 0)
            {
                return 0;
            }
            return this.InTravel(x) * VALUE_MAX / this.travel;
        }

        private int InTravel(int x)
        {
            return Math.Max(0, Math.Min(this.travel, x));
        }

        private int ThumbWidth
        {
            get { return this.Width - this.travel; }
        }

        private bool MouseActive
        {
            get { return this.actionEnabled && !this.slaved; }
        }

        protected virtual void OnMyEvent(EventTypeSlider type)
        {
            if (this.EventSlider != null)
            {
                this.EventSlider(this, new MyEventArgs(type));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.MouseActive && (e.Button == MouseButtons.Left) && this.ThumbContains(e.X))
            {
                this.dragging = true;
                this.grabX = e.X - this.thumbX;
                this.Redraw();
                this.OnMyEvent(EventTypeSlider.Engage);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.dragging)
            {
                this.DeltaValue = e.X - this.grabX - this.previousX;
                this.OnMyEvent(EventTypeSlider.Move);
            }
            else if ((e.Button == MouseButtons.None) && (this.Parent != null) && !this.ThumbContains(e.X))
            {
                this.RaiseThumbBelow(new Point(this.Left + e.X, this.Top + e.Y));
            }
        }

        private bool ThumbContains(int x)
        {
            return (x >= this.thumbX) && (x < this.thumbX + this.ThumbWidth);
        }

        /// <summary>
        /// The track fills the whole control, so where the two marker tabs' tracks overlap, a
        /// thumb under this track is brought to the front once the mouse rests on it.
        /// </summary>
        private void RaiseThumbBelow(Point point)
        {
            foreach (Control sibling in this.Parent.Controls)
            {
                SliderButton slider = sibling as SliderButton;
                if ((slider != null) && (slider != this) && slider.Visible &&
                    slider.Bounds.Contains(point) && slider.ThumbContains(point.X - slider.Left))
                {
                    slider.BringToFront();
                    return;
                }
            }
        }

        /// <summary>
        /// The left release commits the dragged place before Release is raised, so the owner reads
        /// the new PreviousPositionX and PreviousPositionValue.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if ((e.Button == MouseButtons.Left) && this.dragging)
            {
                this.dragging = false;
                this.Commit(this.thumbX, this.thumbX);
                this.OnMyEvent(EventTypeSlider.Release);
            }
            else if ((e.Button == MouseButtons.Right) && this.MouseActive)
            {
                this.OnMyEvent(EventTypeSlider.MouseRightButtonRelease);
            }
        }

        /// <summary>
        /// Remembers the value under the thumb's middle at the clicked spot; the owner moves the
        /// thumb there if it wants to.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (!this.MouseActive)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                this.clickedValue = this.ToValue(e.X - this.ThumbWidth / 2);
                this.OnMyEvent(EventTypeSlider.MouseLeftButtonDoubleClick);
                this.OnMyEvent(EventTypeSlider.MouseDoubleClick);
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.OnMyEvent(EventTypeSlider.MouseRightButtonDoubleClick);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.mouseOver = true;
            this.Redraw();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.mouseOver = false;
            this.Redraw();
        }

        private void animateTimer_Tick(object sender, EventArgs e)
        {
            this.animateShown = !this.animateShown && (this.mcImage != null);
            this.Redraw();
        }

        /// <summary>
        /// Repaints the track and whatever overlaps it, since a thumb may show through another
        /// slider's track.
        /// </summary>
        private void Redraw()
        {
            if (this.Parent != null)
                this.Parent.Invalidate(this.Bounds, true);
            else
                this.Invalidate();
        }

        private Image ThumbImage()
        {
            if (this.dragging)
                return this.images[2];
            if (this.slaved)
                return this.images[this.imageOnLockon];
            if (this.animateShown)
                return this.mcImage;
            if (!this.actionEnabled)
                return this.images[3];
            if (this.mouseOver)
                return this.images[this.imageOnMouse];
            return this.images[0];
        }

        /// <summary>
        /// A transparent track shows the parent but hides the other sliders, so the thumbs of those
        /// that it overlaps are drawn first, then its own.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Control sibling in this.Parent.Controls)
            {
                SliderButton slider = sibling as SliderButton;
                if ((slider != null) && (slider != this) && slider.Visible && slider.Bounds.IntersectsWith(this.Bounds))
                {
                    slider.DrawThumb(e.Graphics, slider.Left - this.Left, slider.Top - this.Top);
                }
            }
            this.DrawThumb(e.Graphics, 0, 0);
        }

        private void DrawThumb(Graphics graphics, int x, int y)
        {
            Image image = this.ThumbImage();
            if (image != null)
            {
                graphics.DrawImage(image, x + this.thumbX, y, image.Width, image.Height);
            }
        }
    }
}
