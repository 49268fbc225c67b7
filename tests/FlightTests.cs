/*
 * Checks a keyboard take-off: N, B and Equals lift throttle above 0.7 and the plane above y 5 and
 * off the ground; Minus then drops throttle below 0.6.
 */
using UnityEngine;
using Xunit;

public class FlightTests
{
	[Fact]
	public void PlaneTakesOffUnderKeyboardControl()
	{
		PlaneBody pb = Play.Fly();
		Assert.True(pb.dynamics.planeIsLanded);
		Play.Do("key N 2", "key B 2", "key Equals 45");
		Assert.True(pb.dynamics.throttle > 0.7f);
		Play.Do("run 200");
		Assert.False(pb.dynamics.planeIsLanded);
		Assert.True(pb.transform.position.y > 5, "climbed: " + pb.transform.position);
		Play.Do("key Minus 30");
		Assert.True(pb.dynamics.throttle < 0.6f);
		Play.NoErrors();
	}
}
