/*
 * Runs the scene's pedestrian and car spawners around the waiting police truck. It checks where
 * they place objects, which graph nodes they use, and how despawned objects go back into a pool
 * under the spawner and come out again. Spawned objects are found through their DamageManager,
 * whose type tells pedestrians apart from cars.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Xunit;

// The spawners of the start's scene, around the police truck waiting at the briefing.
public class SpawnerTests
{
	readonly Scene _scene = Scene.Build();

	DamageManager[] Spawned()
	{
		return UnityEngine.Object.FindObjectsOfType<DamageManager>();
	}

	void RunFor(float seconds)
	{
		_scene.Run(() => false, null, seconds);
	}

	[Fact]
	public void SpawnsInTheRingOutsideTheForwardCone()
	{
		_scene.pedestrians.graphIndex = -1;
		RunFor(10f);
		Transform center = _scene.pedestrians.spawnCenter;
		DamageManager[] spawned = Array.FindAll(Spawned(), pedestrian => pedestrian.type == ScoringObjectType.Pedestrian);
		Assert.NotEmpty(spawned);
		foreach(DamageManager pedestrian in spawned)
		{
			Vector3 offset = pedestrian.transform.position - center.position;
			offset.y = 0f;
			// Each pedestrian is 40 to 60 units from the centre on the flat plane, and outside the
			// forward cone, where its dot product with forward stays under 0.46.
			Assert.InRange(offset.magnitude, 39.99f, 60.01f);
			Assert.True(Vector3.Dot(offset.normalized, center.forward) < 0.46f);
			Assert.Equal(385.35f, pedestrian.transform.position.y);
		}
	}

	[Fact]
	public void SpawnsOnlyOnWalkableNodesOfTheMasksLayers()
	{
		// With the cars' mask set to layer 9 only, just pedestrians appear, each on a node whose x
		// and z are multiples of 20.
		_scene.cars.spawnableLayers.value = 1 << 9;
		RunFor(5f);
		DamageManager[] spawned = Spawned();
		Assert.NotEmpty(spawned);
		Assert.All(spawned, pedestrian => Assert.Equal(ScoringObjectType.Pedestrian, pedestrian.type));
		Assert.All(spawned, pedestrian => Assert.True(pedestrian.transform.position.x % 20f == 0f && pedestrian.transform.position.z % 20f == 0f));

		// Once every node is unwalkable, the despawned pedestrians wait as children of the spawner
		// and no new one appears.
		AstarPath.active.graphs[0].nodes.ForEach(node => node.Walkable = false);
		_scene.pedestrians.DespawnAll();
		Assert.Empty(Spawned());
		Assert.Equal(spawned.Length, _scene.pedestrians.transform.childCount);
		RunFor(5f);
		Assert.Empty(Spawned());
	}

	[Fact]
	public void DespawnsBehindAndFarIntoThePoolAndReusesIt()
	{
		_scene.cars.enabled = false;
		RunFor(10f);
		DamageManager[] first = Spawned();
		// A graph with no node spawns nothing, and despawning goes on.
		NavGraph graph = AstarPath.active.graphs[0];
		List<GraphNode> nodes = graph.nodes;
		graph.nodes = new List<GraphNode>();
		_scene.pedestrians.despawnProbability = 1f;
		Transform center = _scene.pedestrians.spawnCenter;
		// Turning the centre round puts earlier spawns behind it; with despawning certain, only
		// those whose dot product is above -0.2 remain.
		center.rotation = Quaternion.Euler(0f, 180f, 0f);
		RunFor(0.6f);
		DamageManager[] kept = Spawned();
		Assert.True(kept.Length < first.Length);
		Assert.All(kept, pedestrian => Assert.True(Vector3.Dot((pedestrian.transform.position - center.position).normalized, center.forward) > -0.2f));

		// At 500 units away every pedestrian is too far, so all of them return to the pool.
		center.position += center.forward * 500f;
		RunFor(0.6f);
		Assert.Empty(Spawned());
		Assert.Equal(first.Length, _scene.pedestrians.transform.childCount);
		graph.nodes = nodes;
		_scene.pedestrians.despawnProbability = 0f;
		RunFor(3f);
		Assert.NotEmpty(Spawned());
		// With the nodes back, new spawns come only from the pool, so each one is from the first
		// batch.
		Assert.All(Spawned(), pedestrian => Assert.Contains(pedestrian, first));

		// A reused pedestrian that the player runs over dies back into the pool.
		_scene.pedestrians.spawnProbability = 0f;
		DamageManager hit = Spawned()[0];
		// Placed on the truck, it dies within one frame and goes back under the spawner, inactive.
		hit.transform.position = _scene.game.player.position;
		Host.Frame();
		Assert.False(hit.gameObject.activeSelf);
		Assert.Same(_scene.pedestrians.transform, hit.transform.parent);
	}
}
