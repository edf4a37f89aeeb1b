namespace SliderControl
{
    using System;

    /// <summary>
    /// Handler of SliderButton.EventSlider.
    /// </summary>
    public delegate void MyEventHandler(object sender, MyEventArgs e);

    /// <summary>
    /// Payload of EventSlider: the moment that happened.
    /// </summary>
    public class MyEventArgs : EventArgs
    {
        private EventTypeSlider eventType;

        public MyEventArgs(EventTypeSlider type)
        {
            this.eventType = type;
        }

        public EventTypeSlider Event
        {
            get { return this.eventType; }
        }
    }

    /// <summary>
    /// Both sliders are horizontal; HorizontalSlider is the other display's name for RIGHT.
    /// </summary>
    public enum TypeSlider
    {
        RIGHT,
        HorizontalSlider = RIGHT
    }

    /// <summary>
    /// The moments of EventSlider. Clicked, Moving and MouseUp are the graph display's names for
    /// Engage, Move and Release.
    /// </summary>
    public enum EventTypeSlider
    {
        Engage,
        Move,
        Release,
        MouseRightButtonRelease,
        MouseLeftButtonDoubleClick,
        MouseDoubleClick,
        MouseRightButtonDoubleClick,
        Clicked = Engage,
        Moving = Move,
        MouseUp = Release
    }

    /// <summary>
    /// What SetProperty changes. Lockon, Unlock and CursorLocationX are the graph display's names
    /// for SlavedOn, SlavedOff and Position.
    /// </summary>
    public enum PropertySetSlider
    {
        Show,
        Hide,
        SlavedOn,
        SlavedOff,
        AnimateTimer,
        Position,
        Area,
        PreviousPositionX,
        CursorImage,
        MCImage,
        Lockon = SlavedOn,
        Unlock = SlavedOff,
        CursorLocationX = Position
    }

    /// <summary>
    /// What GetProperty (pixels, in the parent's X) and GetPropertyLong (values on 0..100000)
    /// read. CursorLocationX is the graph display's name for PreviousPositionValue.
    /// </summary>
    public enum PropertyGetSlider
    {
        LeftEdgeX,
        RightEdgeX,
        DefaultX,
        MaxImageWidth,
        PreviousPositionX,
        CurrentPositionX,
        ImageOnMouse,
        ImageOnLockon,
        PreviousPositionValue,
        Position,
        CursorLocationX = PreviousPositionValue
    }
}
