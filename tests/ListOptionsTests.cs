/*
 * Job 24: paging options refuse negative values and accept zero.
 */
namespace Dalnonix.Cms.Preview1.Content.Tests;

public class ListOptionsTests
{
    [Fact]
    public void Paging_refuses_negatives_and_accepts_zero()
    {
        Assert.Throws<ArgumentException>(() => new ListOptions(-1, 10));
        Assert.Throws<ArgumentException>(() => new ListOptions(0, -1));

        var options = new ListOptions(0, 0);

        Assert.Equal((0, 0), (options.Skip, options.Take));
    }
}
