/*
 * Checks that BlockInfoCollection.AddBlockInfo reports only real changes, that lookup by name
 * ignores case while an out-of-range index or unknown name gives null, and that ToXml and FromXml
 * round-trip the entries, with FromXml of a missing file giving null.
 */
using System.IO;
using Xunit;

public class BlockLibTests
{
  static BlockInfo Block(string name, int ports, string image) => new BlockInfo { name = name, portCnt = ports, imageName = image };

  [Fact]
  public void AddBlockInfo_AddsNewUpdatesChangedAndKeepsUnchanged()
  {
    BlockInfoCollection c = new BlockInfoCollection();
    Assert.True(c.AddBlockInfo(Block("Valve", 2, "valve.png")));
    // The same name with the same port count and image returns false; a change in either field
    // returns true and updates the entry in place, so Count stays 1 and index 1 is already out of
    // range.
    Assert.False(c.AddBlockInfo(Block("Valve", 2, "valve.png")));
    Assert.True(c.AddBlockInfo(Block("Valve", 3, "valve.png")));
    Assert.True(c.AddBlockInfo(Block("Valve", 3, "valve2.png")));
    Assert.Equal(1, c.Count);
    Assert.Equal(3, c["VALVE"].portCnt);
    Assert.Equal("valve2.png", c[0].imageName);
    Assert.Null(c[1]);
    Assert.Null(c[-1]);
    Assert.Null(c["Tee"]);
  }

  [Fact]
  public void ToXmlFromXml_RoundTripsAndMissingFileGivesNull()
  {
    string path = Path.GetTempFileName();
    BlockInfoCollection c = new BlockInfoCollection();
    c.AddBlockInfo(Block("Tee", 3, "tee.png"));
    c.ToXml(path);
    BlockInfoCollection back = BlockInfoCollection.FromXml(path);
    File.Delete(path);
    Assert.Equal("tee.png", back["Tee"].imageName);
    Assert.Equal(3, back[0].portCnt);
    Assert.Null(BlockInfoCollection.FromXml(path));
  }
}
