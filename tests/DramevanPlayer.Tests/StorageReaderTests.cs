using System.Linq;
using Dramevan.Storage;
using DramevanPlayer.Feed.Playback;
using Xunit;

/// <summary>
/// The storage reader's walk over a recording written in Dramevan.Storage's layout. (The reader
/// class itself cannot be loaded under Mono: its methods report errors through the WPF application.)
/// </summary>
public class StorageReaderTests
{
    [Fact]
    public void TheReaderWalksTheFilesAndTheirIndexPagesInOrder()
    {
        var written = new IndexPage();
        written.FileDescription.PageSize = 4096;
        written.FileDescription.FirstTimeStamp = 1000;
        written.FileDescription.LastTimeStamp = 2000;
        written.PageTimeStamps.AddRange(new ulong[] { 1000, 1500 });
        var position = new Position(new[] { "f1", "f2" }) { CurrentIndexPage = new IndexPage(written.GetBytes(), 0) };
        ulong start = 2500;

        Assert.Equal(2, position.CurrentIndexPage.FindPagenumberFromTimestamp(1600));
        Assert.Equal(0, position.JumpToFileAndPage(ref start));
        Assert.Equal("f2", position.CurrentFileId);
        Assert.Null(position.CurrentIndexPage);                   // the reader asks for f2's index page next
        Assert.False(position.MoveForward());
        Assert.False(position.HasFiles);
    }

    [Fact]
    public void ASampleCutAtASegmentEndIsJoinedWithTheNextSegment()
    {
        var sample = new Sample(4, 1, 2000).GetBytes().Concat(new byte[] { 4, 5, 6, 7 }).ToArray();
        var buffer = new SegmentDataBuffer();
        buffer.Add(10, sample, 0);

        var joined = buffer.CreateSegmentData(sample, 10, sample.Length - 10);

        Assert.Equal(sample, joined);
        Assert.Equal(2000ul, new Sample(joined, 0).Start);
    }
}
