/*
 * Starts each of the run's events straight away and checks what the event builds and how it plays
 * out: the tunnel's mesh and collider, where the slalom and circus blocks sit, the betrayal blocks
 * fading in, the cube turning over, meteors and the blizzard, and the counters and log lines
 * written once an event is survived.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
	// A run in which the first event comes at once.
	GameObject Event(int index)
	{
		Play();
		// All four queue slots hold the same index, so the event that starts is always this one;
		// Player.t is read back as the object it built.
		Player.firstTierEventQueue = new[] { index, index, index, index };
		Player.pointsToLvlUp = 100;
		Run("wait 3.1");
		return Player.t;
	}

	/// <summary>
	/// Enumerating a Transform gives its children in order, so the indices below follow the order
	/// in which the event added them.
	/// </summary>
	static Transform[] Children(GameObject go) { return go.transform.Cast<Transform>().ToArray(); }

	[Fact]
	public void TheTunnelIsAMeshWithAnEnd()
	{
		GameObject tunnel = Event(0);
		Mesh mesh = tunnel.GetComponent<MeshFilter>().mesh;
		Assert.Equal(32, mesh.vertices.Length);
		// That is 108 indices, or 36 triangles, and every index must fall inside the 32 vertices.
		Assert.Equal(36 + 24 * 3, mesh.triangles.Length);
		Assert.All(mesh.triangles, i => Assert.InRange(i, 0, 31));
		// The floor's four triangles face the same way, so none of them is culled.
		Vector3[] v = mesh.vertices;
		int[] t = mesh.triangles;
		Vector3[][] floor = Enumerable.Range(0, t.Length / 3).Select(i => new[] { v[t[3 * i]], v[t[3 * i + 1]], v[t[3 * i + 2]] }).Where(p => p.All(q => q.y == 0)).ToArray();
		Assert.Equal(4, floor.Length);
		// The expression is the y part of (b − a) × (c − a); it is negative for all four floor
		// triangles, so they wind the same way.
		Assert.All(floor, p => Assert.True((p[1].z - p[0].z) * (p[2].x - p[0].x) - (p[1].x - p[0].x) * (p[2].z - p[0].z) < 0));
		Assert.Same(mesh, tunnel.GetComponent<MeshCollider>().sharedMesh);
		Assert.Equal("tunnelEnd(Clone)", Children(tunnel).Single().name);
		// Reaching the tunnel's end removes the event object and records one survived event.
		Run("enter tunnelEnd", "wait 0.1");
		Assert.True(Player.t == null);
		Assert.Equal(1, Pref("events_survived_total"));
	}

	[Fact]
	public void TheSlalomAlternatesSides()
	{
		Transform[] parts = Children(Event(1));
		Assert.Equal(7, parts.Length);
		float side = parts[0].localPosition.x;
		Assert.Equal(1.42f, System.Math.Abs(side), 3);
		// The six blocks sit at 1.42 on alternating sides, and the seventh child, the end marker,
		// is centred.
		Assert.All(Enumerable.Range(0, 6), i => Assert.Equal(i % 2 == 0 ? side : -side, parts[i].localPosition.x, 3));
		Assert.Equal("eventEnd(Clone)", parts[6].name);
		Assert.Equal(0, parts[6].localPosition.x, 3);
	}

	[Fact]
	public void CircusBlocksKeepClearOfTheMiddle()
	{
		Transform[] parts = Children(Event(2));
		Assert.Equal(7, parts.Length);
		Assert.All(parts.Take(6), p => Assert.True(System.Math.Abs(p.position.x) >= 0.25f));
	}

	[Fact]
	public void BetrayalBlocksTurnSolid()
	{
		Renderer block = Children(Event(3))[0].GetComponent<Renderer>();
		// A betrayal block starts at alpha 0.3, is partway up after 1.2 seconds and is fully
		// opaque by 4.2 seconds.
		Assert.Equal(0.3f, block.material.color.a, 2);
		Run("wait 1.2");
		Assert.InRange(block.material.color.a, 0.31f, 0.99f);
		Run("wait 3");
		Assert.True(block.material.color.a >= 1);
	}

	[Fact]
	public void InversionTurnsTheCubeOverAndBack()
	{
		Assert.Equal("eventEnd(Clone)", Children(Event(4))[6].name);
		Run("wait 3.5");
		Assert.InRange(Obj("Player").transform.position.y, 2.9f, 3.1f);
		// The player sits near y 3 while the event runs and near y −3 once the event end is
		// entered.
		Run("enter eventEnd", "wait 3.5");
		Assert.InRange(Obj("Player").transform.position.y, -3.1f, -2.9f);
	}

	[Fact]
	public void MeteorsFallAndExplode()
	{
		Event(6);
		Run("wait 2");
		GameObject meteor = Clones("Meteor").First();
		float y = meteor.transform.position.y;
		Run("wait 1");
		Assert.True(meteor.transform.position.y < y);
		Run("wait 2");
		Assert.NotEmpty(Clones("Explosion"));
		Run("wait 10");
		// goalIterator is private and is read by reflection; being at 2 means three goals have
		// been reached.
		Assert.Equal(3, (int)Field(Player, "goalIterator") + 1);
		Assert.Contains("LogEvent MeteorStormSurvived", Output());
	}

	[Fact]
	public void TheBlizzardRainsBlocks()
	{
		Event(7);
		Run("wait 2");
		Assert.NotEmpty(Clones("RainCube"));
		Run("wait 13");
		Assert.Contains("LogEvent BlizzardSurvived", Output());
		Assert.False((bool)Field(Player, "isEvent"));
	}
}
