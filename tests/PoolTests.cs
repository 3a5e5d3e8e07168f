using System.Collections.Generic;
using Xunit;

// The pools that map blocks and cars come from (J18 rests on them).
public class PoolTests : GameTest
{
    [Fact]
    public void PoolRefillsWithItsCountWhenEmpty()
    {
        var made = new List<object>();
        var pool = new PoolBase<object>();
        // The count of 2 is what is made at once, and also how many are made on each refill.
        pool.CreateObjectPool(2, "Car", () => { var o = new object(); made.Add(o); return o; });
        Assert.Equal(2, made.Count);

        var a = pool.pop("Car");
        var b = pool.pop("Car");
        var c = pool.pop("Car");          // empty: two more are made
        Assert.Equal(4, made.Count);
        Assert.NotSame(a, b);
        Assert.Contains(c, made);

        pool.push(a, "Car");
        Assert.Same(a, pool.pop("Car"));  // a pushed object is the next one out
    }
}
