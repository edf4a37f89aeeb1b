namespace BasicDisplayControl
{
	/// <summary>
	/// Handler of CtrlDisplayBasic.EventDisplayBasic.
	/// </summary>
	public delegate void DisplayBasicEventHandler(object sender, MyEventArgs e);

	/// <summary>
	/// The parts of CtrlDisplayBasic that a host sets, reads, or hears from.
	/// </summary>
	public enum DBControlType
	{
		TabulatorLeft,
		TabulatorRight,
		CurPosUpper,
		CurPosLower,
		BothCurPos,
		BackgroundImage,
		CurrentTimeLabel,
		SpeakTimeLabel,
		PersonalActivityLabel,
		PersonalActivityStateLabel,
		Display
	}

	/// <summary>
	/// What SetControlProperty and GetControlProperty change or read on a DBControlType.
	/// </summary>
	public enum DBControlProperty
	{
		Show,
		Hide,
		Text,
		Tooltip,
		Position,
		Width,
		CurrentTime,
		SpeakTime,
		SpeakTimeVisible,
		SpeakTimeInVisible,
		ResetLeftTabulator,
		ResetRightTabulator,
		ResetBothCurPos
	}

	/// <summary>
	/// The moments that EventDisplayBasic reports.
	/// </summary>
	public enum EventTypeDisplayBasic
	{
		SeekStart,
		CurrentPositionMoving,
		NewPosition,
		LeftTabMoved,
		RightTabMoved,
		CurrentPositionUpperRightMouseUp,
		CurrentPositionLowerRightMouseUp
	}
}
