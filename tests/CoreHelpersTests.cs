using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreHelpersTests
{
    private class Row
    {
        public int Level;
        public string Name;
    }

    public class Saved
    {
        public string Title;
        public List<int> Ids;
    }

    [Fact]
    public void LinkedComparerSortsByTheSecondKeyOnATie()
    {
        // The first key sorts level descending. The linked comparer breaks ties by ordinal name.
        var byLevel = new LinkedComparer<Row>((a, b) => b.Level.CompareTo(a.Level));
        byLevel.Link(new LinkedComparer<Row>((a, b) => string.CompareOrdinal(a.Name, b.Name)));
        var rows = new List<Row>
        {
            new Row { Level = 1, Name = "c" },
            new Row { Level = 2, Name = "b" },
            new Row { Level = 1, Name = "a" },
            new Row { Level = 2, Name = "a" }
        };

        rows.Sort(byLevel);

        Assert.Equal(new[] { "2a", "2b", "1a", "1c" }, rows.ConvertAll(r => r.Level + r.Name));
    }

    [Fact]
    public void SerializeUtilRoundTripsAClassWithAListAsUtf8WithoutBom()
    {
        // A non-ASCII title checks that the text goes through as UTF-8.
        var saved = new Saved { Title = "坦克", Ids = new List<int> { 3, 1, 2 } };

        byte[] buffer = SerializeUtil.JsonSerializeToBuffer(saved);
        Saved back = SerializeUtil.JsonDeserialize<Saved>(buffer);

        // 0xEF would start a UTF-8 byte order mark.
        Assert.NotEqual(0xEF, buffer[0]);
        Assert.Equal("坦克", back.Title);
        Assert.Equal(new List<int> { 3, 1, 2 }, back.Ids);
    }
}
