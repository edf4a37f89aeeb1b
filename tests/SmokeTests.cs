using Xunit;
using BasicDisplayControl;
public class SmokeTests
{
    [Fact]
    public void Width() { Assert.Equal(302, CtrlDisplayBasic.GetControlProperty(DBControlType.Display, DBControlProperty.Width)); var c = new CtrlDisplayBasic(); Assert.False(c.SeekEnabled); }
}
