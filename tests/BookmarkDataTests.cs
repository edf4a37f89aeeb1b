/*
 * Checks BookmarkData as a table of indexed slots, each holding a value and a name. The tests
 * cover setting, reading and clearing a slot, and how NextFree, LastIndex and Count treat gaps and
 * a table filled from 0 to 98.
 */
using PlayerControl;
using Xunit;

public class BookmarkDataTests
{
    [Fact]
    public void K1_BookmarksAreSetReadAndCleared()
    {
        BookmarkData bookmarks = new BookmarkData();
        // An empty table has slot 0 free and LastIndex -1.
        Assert.Equal(0, bookmarks.NextFree());
        Assert.Equal(-1, bookmarks.LastIndex());

        bookmarks.SetBookmark(0, 1500, "Intro");
        bookmarks.SetBookmark(1, 9000, "Dialogue");
        Assert.True(bookmarks.GetBookmark(1));
        Assert.Equal(9000, bookmarks.GetBookmarkData(1));
        Assert.Equal("Intro", bookmarks.GetBookmarkName(0));
        Assert.Equal(2, bookmarks.NextFree());
        Assert.Equal(1, bookmarks.LastIndex());
        Assert.Equal(2, bookmarks.Count());

        // A cleared slot reads as unset, with value 0 and a null name, and it drops out of Count.
        bookmarks.ClearBookmark(1);
        Assert.False(bookmarks.GetBookmark(1));
        Assert.Equal(0, bookmarks.GetBookmarkData(1));
        Assert.Null(bookmarks.GetBookmarkName(1));
        Assert.Equal(1, bookmarks.Count());
    }

    [Fact]
    public void GapsAndAFullTableAreCountedRight()
    {
        BookmarkData bookmarks = new BookmarkData();
        // Slots need not be filled in order. With 3 and 98 set, the first free slot is still 0 and
        // the last used slot is 98.
        bookmarks.SetBookmark(98, 7, "Last");
        bookmarks.SetBookmark(3, 5, "Third");
        Assert.Equal(0, bookmarks.NextFree());
        Assert.Equal(98, bookmarks.LastIndex());
        Assert.Equal(2, bookmarks.Count());

        // Filling indexes 0 to 98 leaves no free slot, so NextFree gives -1. Clearing 50 frees
        // just that slot, while 98 stays last.
        for (int i = 0; i < 99; i++)
            bookmarks.SetBookmark(i, i, null);
        Assert.Equal(-1, bookmarks.NextFree());
        Assert.Equal(99, bookmarks.Count());
        bookmarks.ClearBookmark(50);
        Assert.Equal(50, bookmarks.NextFree());
        Assert.Equal(98, bookmarks.LastIndex());
    }
}
