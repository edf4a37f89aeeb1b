/*
 * Drives a CtrlDisplayBasic through the Host helpers and checks where its sliders sit, what they
 * read and which events it raises. The constructor gives each part a solid-colour image, turns
 * seek on, records every EventDisplayBasic event in log as "control event parameter", shows the
 * display on a form and looks up the four sliders by name. xUnit builds a new instance for each
 * test, so every test starts from a fresh display. Tests send mouse calls straight to a slider's
 * handlers, then compare the log, bounds, pixels and positions with fixed values. Values run on
 * 0..100000, and positions are pixels in the display's X.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BasicDisplayControl;
using SliderControl;
using Xunit;

/// <summary>
/// CtrlDisplayBasic as a host sets it up: 6 px marker tabs, 10 px position sliders, seek on.
/// </summary>
public class BasicDisplayTests : IDisposable
{
    private readonly CtrlDisplayBasic display = new CtrlDisplayBasic();
    private readonly Form form;
    /// <summary>
    /// Filled in event order by the handler set up in the constructor. Tests compare it whole, so
    /// an extra or missing event fails them.
    /// </summary>
    private readonly List<string> log = new List<string>();
    /// <summary>
    /// Looked up by control name once the form is shown, so the display must have created these
    /// children by then.
    /// </summary>
    private readonly SliderButton upper, lower, leftTab, rightTab;

    public BasicDisplayTests()
    {
        this.display.SetControlImage(DBControlType.BackgroundImage, Host.Image(325, 123, Color.White), null, null, null);
        this.display.SetControlImage(DBControlType.TabulatorLeft, Host.Image(6, 16, Color.Green), null, null, null);
        this.display.SetControlImage(DBControlType.TabulatorRight, Host.Image(6, 16, Color.Red), null, null, null);
        this.display.SetControlImage(DBControlType.CurPosUpper, Host.Image(10, 10, Color.Blue), null, null, null);
        // Only the lower slider gets a second image, in red, and B9 looks for that colour to see
        // the student slider blink.
        this.display.SetControlImage(DBControlType.CurPosLower, Host.Image(10, 10, Color.Blue), Host.Image(10, 10, Color.Red), null, null);
        // With seek off, the display raises no events and its sliders stay put (see B9), so this
        // is set before any test input.
        this.display.SeekEnabled = true;
        this.display.EventDisplayBasic += (s, e) => this.log.Add(e.Control + " " + e.Event + " " + e.Parameter);
        this.form = Host.Show(this.display);
        this.upper = Host.Find<SliderButton>(this.display, "Current position upper");
        this.lower = Host.Find<SliderButton>(this.display, "Current position lower");
        this.leftTab = Host.Find<SliderButton>(this.display, "Left tab slider");
        this.rightTab = Host.Find<SliderButton>(this.display, "Right tab slider");
    }

    public void Dispose()
    {
        this.form.Dispose();
    }

    [Fact]
    public void B1_ImagesPlaceSlidersOnTheirTracks()
    {
        // The left tab's track spans the full width from x 4. The right tab starts collapsed to
        // its own 6 px image at x 312, the track's right end.
        Assert.Equal(new Rectangle(4, 55, 308, 16), this.leftTab.Bounds);
        Assert.Equal(new Rectangle(312, 55, 6, 16), this.rightTab.Bounds);
        // Both position sliders share one track, 313 px wide from x 5, and differ only in their
        // row.
        Assert.Equal(new Rectangle(5, 41, 313, 10), this.upper.Bounds);
        Assert.Equal(new Rectangle(5, 75, 313, 10), this.lower.Bounds);
        Assert.True(this.upper.Visible && this.leftTab.Visible);
        // Sampled mid-thumb at (5, 5), this checks that the slider paints its first image.
        Assert.Equal(Color.Blue.ToArgb(), Host.Pixel(this.upper, 5, 5).ToArgb());
        Assert.Equal(325, this.display.BackgroundImage.Width);

        // Without a first image nothing changes.
        this.display.SetControlImage(DBControlType.CurPosUpper, null, Host.Image(50, 50, Color.Red), null, null);
        Assert.Equal(313, this.upper.Width);
    }

    [Fact]
    public void B2_DraggingEitherSliderSeeksAndKeepsBothInStep()
    {
        // Dragging the upper thumb 30 px, from 5 to 35, should give exactly three events in order:
        // seek start with -1, one move and the new position, both 9900.
        Host.Drag(this.upper, 5, 35);
        Assert.Equal(new[] { "CurPosUpper SeekStart -1", "CurPosUpper CurrentPositionMoving 9900", "CurPosUpper NewPosition 9900" }, this.log);
        // The lower slider follows to the same pixel and value, so a seek from either slider
        // leaves both showing one place.
        Assert.Equal(35, this.lower.GetProperty(PropertyGetSlider.CurrentPositionX));
        Assert.Equal(9900, this.lower.GetPropertyLong(PropertyGetSlider.PreviousPositionValue));
        Assert.True(this.lower.Visible);

        this.log.Clear();
        // While the lower slider is held, the upper one is hidden and follows the drag in pixels.
        // It shows again after release.
        Host.Mouse(this.lower, "MouseDown", MouseButtons.Left, 35);
        Assert.False(this.upper.Visible);
        Host.Mouse(this.lower, "MouseMove", MouseButtons.Left, 65);
        Assert.Equal(65, this.upper.GetProperty(PropertyGetSlider.CurrentPositionX));
        Host.Mouse(this.lower, "MouseUp", MouseButtons.Left, 65);
        // The move reports 19800 but the release reports 19801, so these expected values differ by
        // one between move and release. The upper slider takes the release value.
        Assert.Equal(new[] { "CurPosLower SeekStart -1", "CurPosLower CurrentPositionMoving 19800", "CurPosLower NewPosition 19801" }, this.log);
        Assert.Equal(19801, this.upper.GetPropertyLong(PropertyGetSlider.PreviousPositionValue));
        Assert.True(this.upper.Visible);
    }

    [Fact]
    public void B3_DoubleClickJumpsBothSlidersToTheClickedSpot()
    {
        // A left double-click at x 155 seeks straight to 49504 with no move event. Both thumbs
        // land at pixel 154, one left of the click.
        Host.Mouse(this.upper, "MouseDoubleClick", MouseButtons.Left, 155, 2);
        Assert.Equal(new[] { "CurPosUpper SeekStart -1", "CurPosUpper NewPosition 49504" }, this.log);
        Assert.Equal(154, this.upper.GetProperty(PropertyGetSlider.CurrentPositionX));
        Assert.Equal(154, this.lower.GetProperty(PropertyGetSlider.CurrentPositionX));
    }

    [Fact]
    public void B4_RightButtonReleaseIsReportedForEachSlider()
    {
        // A right-button release raises a separate event for each slider, with -1 as parameter.
        Host.Mouse(this.upper, "MouseUp", MouseButtons.Right, 5);
        Host.Mouse(this.lower, "MouseUp", MouseButtons.Right, 5);
        Assert.Equal(new[] { "CurPosUpper CurrentPositionUpperRightMouseUp -1", "CurPosLower CurrentPositionLowerRightMouseUp -1" }, this.log);
    }

    [Fact]
    public void B5_LeftMarkerReportsItsPlaceOnRelease()
    {
        // Moving the left tab logs nothing. Only the release reports its place, here 50000 for x
        // 154 after a press at x 3.
        Host.Mouse(this.leftTab, "MouseDown", MouseButtons.Left, 3);
        Host.Mouse(this.leftTab, "MouseMove", MouseButtons.Left, 154);
        Assert.Empty(this.log);
        Host.Mouse(this.leftTab, "MouseUp", MouseButtons.Left, 154);
        Assert.Equal(new[] { "TabulatorLeft LeftTabMoved 50000" }, this.log);
    }

    [Fact]
    public void B6_RightMarkerWidensMovesAndNarrowsTheLeftOne()
    {
        // Moves the left tab 30 px, from x 4 to 34, so that its 6 px thumb ends at x 40.
        Host.Drag(this.leftTab, 3, 33);
        Assert.Equal("TabulatorLeft LeftTabMoved 9933", this.log[0]);

        // A double-click opens the right tab's track from the left tab's right edge to its place.
        Host.Mouse(this.rightTab, "MouseDoubleClick", MouseButtons.Left, 3, 2);
        // The right tab's track now runs from x 40 to 318, while its thumb stays at x 312, the far
        // end.
        Assert.Equal(new Rectangle(40, 55, 278, 16), this.rightTab.Bounds);
        Assert.Equal(312, this.rightTab.GetProperty(PropertyGetSlider.LeftEdgeX));

        // Dragged 151 px left, the right tab's thumb sits at x 161, and the tab reads 49998.
        Host.Drag(this.rightTab, 275, 124);
        Assert.Equal("TabulatorRight RightTabMoved 49998", this.log[1]);

        // Its thumb now lies under the left tab's track: seen through it, and raised under the mouse.
        Assert.Equal(Color.Red.ToArgb(), Host.Pixel(this.leftTab, 159, 5).ToArgb());
        // A buttonless move over that spot brings the right tab in front. In a Controls
        // collection, a lower child index means nearer the front.
        Host.Mouse(this.leftTab, "MouseMove", MouseButtons.None, 159);
        Assert.True(this.display.Controls.GetChildIndex(this.rightTab) < this.display.Controls.GetChildIndex(this.leftTab));

        // A right double-click ends the left tab's track at the right tab.
        Host.Mouse(this.rightTab, "MouseDoubleClick", MouseButtons.Right, 124, 2);
        // The left tab's track now stops at x 161, where the right tab's thumb sits. A drag far
        // past that point clamps with the right edge at 161 and a value of 50000.
        Assert.Equal(new Rectangle(4, 55, 157, 16), this.leftTab.Bounds);
        Host.Drag(this.leftTab, 33, 300);
        Assert.Equal(161, this.leftTab.GetProperty(PropertyGetSlider.RightEdgeX));
        Assert.Equal("TabulatorLeft LeftTabMoved 50000", this.log[2]);
    }

    [Fact]
    public void B7_LabelsAndTooltipsAreSetFromAnyThread()
    {
        // Every setter below runs on a worker thread, so this test covers calls made off the
        // form's thread.
        Thread worker = new Thread(() =>
        {
            this.display.SetControlProperty(DBControlType.CurrentTimeLabel, DBControlProperty.CurrentTime, "01:02");
            this.display.SetControlProperty(DBControlType.SpeakTimeLabel, DBControlProperty.SpeakTime, "00:30");
            this.display.SetControlProperty(DBControlType.PersonalActivityLabel, DBControlProperty.Text, "P");
            this.display.SetControlProperty(DBControlType.PersonalActivityStateLabel, DBControlProperty.Text, "On");
            this.display.SetControlProperty(DBControlType.CurPosLower, DBControlProperty.Tooltip, "Student");
        });
        worker.Start();
        // Pump runs the form's message loop until the worker ends or five seconds pass. The assert
        // fails if the worker is still running.
        Assert.True(Host.Pump(() => !worker.IsAlive));
        Assert.Equal("01:02", Host.Find<Label>(this.display, "currentTimeLabel").Text);
        Assert.Equal("00:30", Host.Find<Label>(this.display, "speakTimeLabel").Text);
        Assert.Equal("P", Host.Find<Label>(this.display, "personalActivityLabel").Text);
        Assert.Equal("On", Host.Find<Label>(this.display, "personalActivityStateLabel").Text);
        Assert.Equal("Student", this.lower.Tooltip);

        Label state = Host.Find<Label>(this.display, "personalActivityStateLabel");
        // Show and Hide switch Visible on the state label, and SpeakTimeVisible shows the speak
        // time label.
        this.display.SetControlProperty(DBControlType.PersonalActivityStateLabel, DBControlProperty.Show);
        Assert.True(state.Visible);
        this.display.SetControlProperty(DBControlType.PersonalActivityStateLabel, DBControlProperty.Hide);
        Assert.False(state.Visible);
        this.display.SetControlProperty(DBControlType.SpeakTimeLabel, DBControlProperty.SpeakTimeVisible);
        Assert.True(Host.Find<Label>(this.display, "speakTimeLabel").Visible);
    }

    [Fact]
    public void B8_HostSetsAndResetsPositions()
    {
        // A value of 50000 puts the position sliders at x 156 and the left tab's left edge at x
        // 155, so their midpoints differ by one pixel.
        this.display.SetControlProperty(DBControlType.BothCurPos, DBControlProperty.Position, 50000);
        Assert.Equal(156, this.upper.GetProperty(PropertyGetSlider.CurrentPositionX));
        Assert.Equal(50000, this.lower.GetPropertyLong(PropertyGetSlider.PreviousPositionValue));
        this.display.SetControlProperty(DBControlType.TabulatorLeft, DBControlProperty.Position, 50000);
        Assert.Equal(155, this.leftTab.GetProperty(PropertyGetSlider.LeftEdgeX));

        // The resets put the position sliders back at x 5 with value 0, the left tab back at x 4
        // and the right tab at 100000, its far end.
        this.display.SetControlProperty(DBControlType.BothCurPos, DBControlProperty.ResetBothCurPos);
        this.display.SetControlProperty(DBControlType.TabulatorLeft, DBControlProperty.ResetLeftTabulator);
        this.display.SetControlProperty(DBControlType.TabulatorRight, DBControlProperty.ResetRightTabulator);
        Assert.Equal(5, this.lower.GetProperty(PropertyGetSlider.CurrentPositionX));
        Assert.Equal(0, this.upper.GetPropertyLong(PropertyGetSlider.PreviousPositionValue));
        Assert.Equal(4, this.leftTab.GetProperty(PropertyGetSlider.LeftEdgeX));
        Assert.Equal(100000, this.rightTab.GetPropertyLong(PropertyGetSlider.PreviousPositionValue));

        this.display.SetControlProperty(DBControlType.TabulatorRight, DBControlProperty.Hide);
        Assert.False(this.rightTab.Visible);
    }

    [Fact]
    public void B9_SeekDisabledHoldsBackEveryEventAndTheStudentSliderBlinks()
    {
        // With seek off, drags, double-clicks on both kinds of slider and a right release all log
        // nothing, and the upper slider stays at x 5.
        this.display.SeekEnabled = false;
        Host.Drag(this.upper, 5, 35);
        Host.Drag(this.leftTab, 3, 33);
        Host.Mouse(this.lower, "MouseDoubleClick", MouseButtons.Left, 100, 2);
        Host.Mouse(this.rightTab, "MouseDoubleClick", MouseButtons.Left, 3, 2);
        Host.Mouse(this.lower, "MouseUp", MouseButtons.Right, 5);
        Assert.Empty(this.log);
        Assert.Equal(5, this.upper.GetProperty(PropertyGetSlider.CurrentPositionX));

        // The student slider alternates with its second image; the upper one never does.
        this.display.StudentTrackAnimateTimer = true;
        Assert.True(Host.Pump(() => Host.Pixel(this.lower, 5, 5).ToArgb() == Color.Red.ToArgb()));
        Assert.False(this.upper.AnimateTimer);
        this.display.StudentTrackAnimateTimer = false;
        Assert.Equal(Color.Blue.ToArgb(), Host.Pixel(this.lower, 5, 5).ToArgb());
    }

    [Fact]
    public void B10_OnlyTheDisplayWidthIsKnown()
    {
        // A static read that needs no instance: the display's width reads 302, and a pair with no
        // known value reads 0.
        Assert.Equal(302, CtrlDisplayBasic.GetControlProperty(DBControlType.Display, DBControlProperty.Width));
        Assert.Equal(0, CtrlDisplayBasic.GetControlProperty(DBControlType.TabulatorLeft, DBControlProperty.Width));
    }
}
