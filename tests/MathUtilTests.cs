/*
 * Checks MathUtil's segment intersection against a flat land top running from x 0 to 4 at height
 * 2, and its Swap helper. The assembly attribute turns off parallel runs for every test class,
 * because they all share the engine, prefs and console output that Play resets.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MathUtilTests
{
    static readonly Vector3 LandLeft = new Vector3(0, 2, 0);
    static readonly Vector3 LandRight = new Vector3(4, 2, 0);

    [Fact]
    public void SegmentCrossingALandTopIsFoundAndReachingShortIsNot()
    {
        // From (1,3) down to (1.5,1) crosses height 2. Ending at height 2.5 stops short, and a
        // drop at x 5 passes beside the land's right end.
        Assert.True(MathUtil.CheckLineSegmentIntersection(new Vector3(1, 3, 0), new Vector3(1.5f, 1, 0), LandLeft, LandRight));
        Assert.False(MathUtil.CheckLineSegmentIntersection(new Vector3(1, 3, 0), new Vector3(1.5f, 2.5f, 0), LandLeft, LandRight));
        Assert.False(MathUtil.CheckLineSegmentIntersection(new Vector3(5, 3, 0), new Vector3(5, 1, 0), LandLeft, LandRight));
    }

    [Fact]
    public void TouchingEndCountsAndParallelDoesNot()
    {
        // A segment that ends exactly on the land counts, but one lying along it does not.
        Assert.True(MathUtil.CheckLineSegmentIntersection(new Vector3(1, 3, 0), new Vector3(1, 2, 0), LandLeft, LandRight));
        Assert.False(MathUtil.CheckLineSegmentIntersection(new Vector3(1, 2, 0), new Vector3(3, 2, 0), LandLeft, LandRight));
    }

    [Fact]
    public void SwapExchangesValues()
    {
        var a = Vector3.up;
        var b = Vector3.right;
        MathUtil.Swap(ref a, ref b);
        Assert.Equal(Vector3.right, a);
        Assert.Equal(Vector3.up, b);
    }
}
