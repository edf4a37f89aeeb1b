/*
 * Checks CtrlDisplayGraph as a host drives it: level graphs drawn one 30-second page at a time,
 * two cursor sliders and a draggable label placed from millisecond positions, balance fading, and
 * label texts. The constructor sets the images, turns seek on, logs each EventDisplayGraph event
 * as "control event" and finds the sliders and the two graph PictureBoxes by name. SetGraphs loads
 * known levels, and At samples one column of a drawn graph, so drawing can be checked by colour
 * and alpha. Mouse input goes straight to child handlers through Host.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GraphDisplayControl;
using NCommon;
using SliderControl;
using Xunit;

/// <summary>
/// CtrlDisplayGraph as a host sets it up: 6 px cursor sliders, seek on, 60 s of program levels
/// (full for 30 s, then half) and 30 s of student levels (half).
/// </summary>
public class GraphDisplayTests : IDisposable
{
    private readonly CtrlDisplayGraph graph = new CtrlDisplayGraph();
    private readonly Form form;
    private readonly List<string> log = new List<string>();
    private readonly SliderButton upper, lower;
    /// <summary>
    /// These boxes hold the drawn program and student graphs whose bitmaps At reads.
    /// </summary>
    private readonly PictureBox program, student;

    public GraphDisplayTests()
    {
        this.graph.SetProperty(DGControlProperty.BackgroundImage, Host.Image(325, 123, Color.White), null, null, null);
        this.graph.SetProperty(DGControlProperty.CursorUpper, Host.Image(6, 10, Color.Blue), null, null, null);
        this.graph.SetProperty(DGControlProperty.CursorLower, Host.Image(6, 10, Color.Blue), null, null, null);
        this.graph.SeekEnabled = true;
        this.graph.EventDisplayGraph += (s, e) => this.log.Add(e.Control + " " + e.Event);
        this.form = Host.Show(this.graph);
        this.upper = Host.Find<SliderButton>(this.graph, "Current position upper");
        this.lower = Host.Find<SliderButton>(this.graph, "Current position lower");
        this.program = Host.Find<PictureBox>(this.graph, "programtrackPictureBox");
        this.student = Host.Find<PictureBox>(this.graph, "studenttrackPictureBox");
    }

    public void Dispose()
    {
        this.form.Dispose();
    }

    /// <summary>
    /// Each sample covers 100 ms (60000 ms over 600 samples, 30000 ms over 300). In G1, 16384 draws
    /// as a full level and 8192 as half.
    /// </summary>
    private void SetGraphs()
    {
        TGraphData programData = new TGraphData();
        programData.iPeriod = 60000;
        programData.iData = new short[600];
        TGraphData studentData = new TGraphData();
        studentData.iPeriod = 30000;
        studentData.iData = new short[300];
        for (int i = 0; i < 300; i++)
        {
            programData.iData[i] = 16384;
            programData.iData[300 + i] = 8192;
            studentData.iData[i] = 8192;
        }
        this.graph.SetProperty(DGControlProperty.GraphDataProgram, programData);
        this.graph.SetProperty(DGControlProperty.GraphDataStudent, studentData);
    }

    /// <summary>
    /// Reads column 150 of the box's current image. The cast to Bitmap needs a graph that has
    /// already been drawn.
    /// </summary>
    private static Color At(PictureBox box, int y)
    {
        return ((Bitmap) box.Image).GetPixel(150, y);
    }

    [Fact]
    public void G1_GraphsShowTheirLevelsIn30SecondPages()
    {
        this.graph.SetProperty(DGControlProperty.GraphDataProgram, new TGraphData());
        // Empty graph data leaves the bitmap transparent at row 19, with alpha 0.
        Assert.Equal(0, At(this.program, 19).A);

        this.SetGraphs();
        // The full program level reaches row 2 in solid red. The student's half level reaches only
        // row 19, in red 127, and leaves row 2 clear.
        Assert.Equal(Color.FromArgb(255, 255, 0, 0), At(this.program, 2));
        Assert.Equal(Color.FromArgb(255, 127, 0, 0), At(this.student, 19));
        Assert.Equal(0, At(this.student, 2).A);

        // At 45000 ms the display turns to the 30..60 s page. The program is at half level there,
        // and the student, whose data ends at 30 s, shows nothing.
        this.graph.SetProperty(DGControlProperty.CurrentPositionGraph, 45000);
        Assert.Equal(0, At(this.program, 2).A);
        Assert.Equal(Color.FromArgb(255, 127, 0, 0), At(this.program, 19));
        Assert.Equal(0, At(this.student, 19).A);
    }

    [Fact]
    public void G2_PositionInMsPicksThePageAndPlacesBothSliders()
    {
        this.SetGraphs();
        Image firstPage = this.program.Image;
        // 45000 ms is halfway through the second page. Both sliders sit at x 158, 150 px from the
        // page start at x 8, which gives 100 ms per pixel.
        this.graph.SetProperty(DGControlProperty.CurrentPositionGraph, 45000);
        Assert.Equal(158, this.upper.GetProperty(PropertyGetSlider.CurrentPositionX));
        Assert.Equal(158, this.lower.GetProperty(PropertyGetSlider.CurrentPositionX));
        Assert.Equal(45000, this.graph.GetProperty(DGControlType.CurrentPositionSliderMouseUpBoth));
        Image secondPage = this.program.Image;
        Assert.NotSame(firstPage, secondPage);

        // Inside the page only the sliders move; the graphs are not drawn again.
        this.graph.SetProperty(DGControlProperty.CurrentPositionGraph, 50000);
        // Within a page the same Image object stays in place, and 50000 reads back as 49999, one
        // below the value set.
        Assert.Same(secondPage, this.program.Image);
        Assert.Equal(49999, this.graph.GetProperty(DGControlType.CurrentPositionSliderMouseUpBoth));

        // StoppedEvent puts the lower slider back at x 8 and the position at 30000, the start of
        // the page being shown.
        this.graph.SetProperty(DGControlProperty.StoppedEvent);
        Assert.Equal(8, this.lower.GetProperty(PropertyGetSlider.CurrentPositionX));
        Assert.Equal(30000, this.graph.GetProperty(DGControlType.CurrentPositionSliderMouseUpBoth));
    }

    [Fact]
    public void G3_BalanceFadesOneTrackDownToAFloor()
    {
        this.SetGraphs();
        // Balance -40 fades the program graph to alpha 152..153, about 60% of 255, and leaves the
        // student graph opaque. Balance 100 fades the student graph to alpha 12, not 0, so a fully
        // faded track still shows faintly.
        this.graph.SetProperty(DGControlProperty.Balance, -40);
        Assert.InRange(At(this.program, 19).A, 152, 153);
        Assert.Equal(255, At(this.student, 19).A);

        this.graph.SetProperty(DGControlProperty.Balance, 100);
        Assert.Equal(255, At(this.program, 19).A);
        Assert.Equal(12, At(this.student, 19).A);
    }

    [Fact]
    public void G4_DraggingACursorSliderSeeksInMs()
    {
        this.graph.SetProperty(DGControlProperty.CurrentPositionGraph, 45000);
        // The press is at x 153 and the move at x 183, 30 px on. At 100 ms per pixel, that takes
        // the slider from 158 (45000 ms) to 188 (48000 ms), and the hidden lower slider follows it
        // live.
        Host.Mouse(this.upper, "MouseDown", MouseButtons.Left, 153);
        Assert.False(this.lower.Visible);
        Host.Mouse(this.upper, "MouseMove", MouseButtons.Left, 183);
        Assert.Equal(48000, this.graph.GetProperty(DGControlType.CurrentPositionSliderMouseMovedBoth));
        Assert.Equal(188, this.lower.GetProperty(PropertyGetSlider.CurrentPositionX));
        Host.Mouse(this.upper, "MouseUp", MouseButtons.Left, 183);
        // This log holds only the control and event, with no parameter.
        Assert.Equal(new[] { "CurrentPositionSliderUpper SeekStart", "CurrentPositionSliderUpper CurrentPositionMoving", "CurrentPositionSliderUpper NewPosition" }, this.log);
        Assert.Equal(48000, this.graph.GetProperty(DGControlType.CurrentPositionSliderMouseUpBoth));
        Assert.Equal(188, this.lower.PreviousPositionX);
        Assert.True(this.lower.Visible);

        this.log.Clear();
        // Dragging the lower slider 150 px back from x 188 lands both sliders at x 38, which is 30
        // px into the page: 30000 + 30 × 100 = 33000 ms.
        Host.Drag(this.lower, 183, 33);
        Assert.Equal("CurrentPositionSliderLower NewPosition", this.log[2]);
        Assert.Equal(33000, this.graph.GetProperty(DGControlType.CurrentPositionSliderMouseUpBoth));
        Assert.Equal(38, this.upper.PreviousPositionX);
    }

    [Fact]
    public void G5_SliderLabelDragStaysWithinItsLimits()
    {
        // The label moves between x 8 and 262. Its LocationX values match 0..100000 spread over
        // those 254 px: 50 of 254 px gives 19685, and 50000 gives x 135.
        Label label = Host.Find<Label>(this.graph, "sliderLabel");
        // A buttonless move comes first, then a press at x 5 and a move to x 55. The label shifts
        // by those 50 px, from x 8 to 58, and raises Clicked, Moving and Changed.
        Host.Mouse(label, "MouseMove", MouseButtons.None, 55);
        Host.Mouse(label, "MouseDown", MouseButtons.Left, 5);
        Host.Mouse(label, "MouseMove", MouseButtons.Left, 55);
        Host.Mouse(label, "MouseUp", MouseButtons.Left, 55);
        Assert.Equal(58, label.Left);
        Assert.Equal(new[] { "CurrentPositionSlider Clicked", "CurrentPositionSlider Moving", "CurrentPositionSlider Changed" }, this.log);
        Assert.Equal(19685, this.graph.GetProperty(DGControlType.CurrentPositionSlider, DGControlProperty.LocationX));

        Host.Mouse(label, "MouseDown", MouseButtons.Left, 5);
        // Moves far past either end clamp the label at x 262 and x 8.
        Host.Mouse(label, "MouseMove", MouseButtons.Left, 900);
        Assert.Equal(262, label.Left);
        Host.Mouse(label, "MouseMove", MouseButtons.Left, -900);
        Assert.Equal(8, label.Left);

        this.graph.SetProperty(DGControlProperty.CurrentPosition, 50000);
        Assert.Equal(135, label.Left);
        Assert.Equal(50000, this.graph.GetProperty(DGControlType.CurrentPositionSlider, DGControlProperty.LocationX));
    }

    [Fact]
    public void G6_LabelsShowTheHostsTexts()
    {
        Label activity = Host.Find<Label>(this.graph, "personalActivityLabel");
        Label speakTime = Host.Find<Label>(this.graph, "speakTimeLabel");
        // SetControlProperty and SetProperty both reach the labels. SpeakTimeVisible shows the
        // speak time label, and Hide hides it again.
        this.graph.SetControlProperty(DGControlType.PersonalActivityLabel, DGControlProperty.Text, "Rec");
        this.graph.SetControlProperty(DGControlType.PersonalActivityLabel, DGControlProperty.Show);
        Assert.Equal("Rec", activity.Text);
        Assert.True(activity.Visible);
        this.graph.SetControlProperty(DGControlType.PersonalActivityLabel, DGControlProperty.Hide);
        Assert.False(activity.Visible);

        this.graph.SetProperty(DGControlProperty.CurrentTime, "00:45");
        this.graph.SetProperty(DGControlProperty.SpeakTime, "00:10");
        Assert.Equal("00:45", Host.Find<Label>(this.graph, "currentTimeLabel").Text);
        Assert.Equal("00:10", speakTime.Text);
        this.graph.SetProperty(DGControlType.SpeakTimeLabel, DGControlProperty.SpeakTimeVisible);
        Assert.True(speakTime.Visible);
        this.graph.SetProperty(DGControlType.SpeakTimeLabel, DGControlProperty.Hide);
        Assert.False(speakTime.Visible);
    }

    [Fact]
    public void G7_ImagesPlaceTheCursorsAndSeekDisabledHoldsThemStill()
    {
        // The cursor tracks start at x 8, are 306 px wide and sit at rows 21 and 111. A null first
        // image leaves the width at 306.
        Assert.Equal(new Rectangle(8, 21, 306, 10), this.upper.Bounds);
        Assert.Equal(new Rectangle(8, 111, 306, 10), this.lower.Bounds);
        Assert.Equal(325, this.graph.BackgroundImage.Width);
        this.graph.SetProperty(DGControlProperty.CursorUpper, null, Host.Image(9, 9, Color.Red), null, null);
        Assert.Equal(306, this.upper.Width);

        // With seek off, a drag logs nothing and the upper cursor stays at x 8.
        this.graph.SeekEnabled = false;
        Host.Drag(this.upper, 3, 33);
        Assert.Empty(this.log);
        Assert.Equal(8, this.upper.GetProperty(PropertyGetSlider.CurrentPositionX));
    }
}
