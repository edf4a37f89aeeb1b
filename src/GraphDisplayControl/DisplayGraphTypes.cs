namespace GraphDisplayControl
{
    /// <summary>
    /// Handler of CtrlDisplayGraph.EventDisplayGraph.
    /// </summary>
    public delegate void DisplayGraphEventHandler(object sender, MyEventArgs e);

    /// <summary>
    /// The moments that EventDisplayGraph reports: Clicked, Moving and Changed for the slider
    /// label, SeekStart, CurrentPositionMoving and NewPosition for the cursor sliders.
    /// </summary>
    public enum EventTypeDisplayGraph
    {
        Clicked,
        Moving,
        Changed,
        SeekStart,
        CurrentPositionMoving,
        NewPosition
    }

    /// <summary>
    /// The parts of CtrlDisplayGraph that a host sets, reads, or hears from.
    /// </summary>
    public enum DGControlType
    {
        CurrentPositionSlider,
        CurrentPositionSliderUpper,
        CurrentPositionSliderLower,
        CurrentPositionSliderMouseMovedBoth,
        CurrentPositionSliderMouseUpBoth,
        PersonalActivityLabel,
        SpeakTimeLabel
    }

    /// <summary>
    /// What SetProperty, SetControlProperty and GetProperty change or read.
    /// </summary>
    public enum DGControlProperty
    {
        Text,
        Show,
        Hide,
        BackgroundImage,
        CursorUpper,
        CursorLower,
        CurrentTime,
        SpeakTime,
        SpeakTimeVisible,
        Balance,
        CurrentPosition,
        CurrentPositionGraph,
        StoppedEvent,
        GraphDataProgram,
        GraphDataStudent,
        LocationX
    }
}
