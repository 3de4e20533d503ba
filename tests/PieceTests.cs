using System.Linq;
using UnityEngine;
using Xunit;

public class PieceTests
{
    static MovingSpikes Spikes(float y, bool delay)
    {
        GameObject g = Scenes.Make("MovingSpikes", null, "Spikes", 0, y);
        var spikes = g.AddComponent<MovingSpikes>();
        spikes.pointB = Scenes.Make("PointB", null, null, 1, y).transform;
        spikes.speed = 2;
        spikes.startDelay = delay;
        spikes.delayAmount = 0.25f;
        return spikes;
    }

    [Fact]
    public void J20_DelayedSpikesMoveAtTheSameRateShifted()
    {
        Play.Fresh();
        MovingSpikes plain = Spikes(0, false), delayed = Spikes(2, true);
        Play.Run(0.3f);
        float earlier = plain.transform.position.x;
        Assert.Equal(0.6f, earlier, 1);
        Play.Run(0.25f);
        Assert.Equal(earlier, delayed.transform.position.x, 1);
        Assert.Equal(2, delayed.transform.position.y);
    }
}
