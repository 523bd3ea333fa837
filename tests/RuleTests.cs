/*
 * Checks that Timer counts down and formats time, and that level XML entries deserialize their
 * name attribute.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void TimerRaisesTimeUpOnceAtTheLimitAndTellsTheRest()
	{
		Host.Reset();
		Timer timer = new Timer();
		int timeUps = 0;
		timer.onTimeUp += () => timeUps++;
		timer.SetTimeLimit = 1f;
		timer.StartTimer();
		// With a 1 s limit and 0.25 s frames, one tick leaves 0.75 s; ten more pass the limit, yet
		// time-up fires once and the rest holds at 0.
		Host.Frame(0.25f);
		timer.Tick();
		Assert.Equal(0.75f, timer.GetTimeRest, 3);
		for(int i = 0; i < 10; i++)
		{
			Host.Frame(0.25f);
			timer.Tick();
		}
		Assert.Equal(1, timeUps);
		Assert.Equal(0f, timer.GetTimeRest);
		Assert.Equal("02:05", Timer.TimeStatusInString(125.9f));
	}

	[Fact]
	public void LevelXmlEntriesReadTheirNameAttribute()
	{
		Assert.Equal("Rain", Read<Condition>("<Condition name=\"Rain\" />").name);
		Assert.Equal("Taxi", Read<Vehicle>("<Vehicle name=\"Taxi\" />").name);
		Assert.Null(Read<Cargo>("<Cargo />").name);
	}

	static T Read<T>(string xml)
	{
		return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
	}
}
