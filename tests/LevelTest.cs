using UnityEngine;

// A level from Play's builder, past the player's start delay.
public abstract class LevelTest : GameTest
{
	protected Player player;

	protected void Play(string scene = "Level_1.1")
	{
		Load(scene, 40);
		player = Find<Player>();
	}

	protected void Place(float x, float y)
	{
		player.transform.position = new Vector3(x, y, 0);
		// One frame lets triggers at the new spot fire.
		Host.Step(1);
	}

	protected Vector3 Position { get { return player.transform.position; } }

	protected static Transform Named(string name) { return Host.Find(name).transform; }

	// in and out of a hazard's box
	protected void TouchAndLeave(string hazard)
	{
		// One frame on the hazard, then one frame back where the player started.
		Vector3 back = Position;
		Place(Named(hazard).position.x, Named(hazard).position.y);
		Place(back.x, back.y);
	}
}
