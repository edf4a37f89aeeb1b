namespace ButtonControl
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Handler of Button.EventButton.
    /// </summary>
    public delegate void MyEventHandler(object sender, MyEventArgs e);

    /// <summary>
    /// Payload of EventButton, raised on a left click.
    /// </summary>
    public class MyEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Toggle: the button stays pressed after a click until the next click.
    /// </summary>
    public enum ButtonProperty
    {
        Toggle
    }

    /// <summary>
    /// A small image button that paints the image of its state and its text, and raises EventButton
    /// on a left click while it is enabled.
    /// </summary>
    public class Button : System.Windows.Forms.Control
    {
        public event MyEventHandler EventButton;

        private Image buttonImage;
        private string buttonText = "";
        private string tooltip = "";
        /// <summary>
        /// Images: normal, under the mouse, pressed, disabled. A null one falls back to the normal
        /// one, and that to ButtonImage.
        /// </summary>
        private Image[] images = new Image[4];
        private bool toggle;
        private bool toggled;
        private bool pressed;
        private bool mouseOver;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;

        public Button()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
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

        public Image ButtonImage
        {
            get { return this.buttonImage; }
            set
            {
                this.buttonImage = value;
                this.Invalidate();
            }
        }

        public string ButtonText
        {
            get { return this.buttonText; }
            set
            {
                this.buttonText = value;
                this.Invalidate();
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

        /// <summary>
        /// Takes up to four images: normal, under the mouse, pressed, disabled.
        /// </summary>
        public void SetImages(Image[] images)
        {
            this.images = new Image[4];
            Array.Copy(images, this.images, Math.Min(images.Length, 4));
            this.Invalidate();
        }

        public void SetProperty(ButtonProperty property, bool value)
        {
            if (property == ButtonProperty.Toggle)
            {
                this.toggle = value;
                this.toggled = false;
                this.Invalidate();
            }
        }

        protected virtual void OnMyEvent(MyEventArgs e)
        {
            if (this.EventButton != null)
            {
                this.EventButton(this, e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                this.pressed = true;
                this.Invalidate();
            }
        }

        /// <summary>
        /// A click is a left release inside the button; a toggle button flips its pressed state.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if ((e.Button == MouseButtons.Left) && this.pressed)
            {
                this.pressed = false;
                if (this.Enabled && this.ClientRectangle.Contains(e.Location))
                {
                    this.toggled = this.toggle && !this.toggled;
                    this.OnMyEvent(new MyEventArgs());
                }
                this.Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.mouseOver = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.mouseOver = false;
            this.Invalidate();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image image = this.images[0] ?? this.buttonImage;
            if (!this.Enabled)
                image = this.images[3] ?? image;
            else if (this.pressed || this.toggled)
                image = this.images[2] ?? image;
            else if (this.mouseOver)
                image = this.images[1] ?? image;

            if (image != null)
            {
                e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            TextRenderer.DrawText(e.Graphics, this.buttonText, this.Font, this.ClientRectangle, this.ForeColor);
        }
    }
}
