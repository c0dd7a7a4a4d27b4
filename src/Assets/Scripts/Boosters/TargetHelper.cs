/*
 * Builds the list of Target components for a booster's target group by scene tag. This is the
 * single object tagged Monster, or all objects tagged Friend, Enemy or Building.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TargetHelper 
{
	public enum Type {Monster, AllFriends, AllEnemies, AllBuildings};
	
	public static List<Target> GetTargets(Type type)
	{
		List<Target> targets = new List<Target>();
		
		switch (type)
		{
		case Type.Monster:
			
			// Needs an object tagged Monster in the scene, since FindWithTag returns null when
			// none is found.
			GameObject monsterGO = GameObject.FindWithTag("Monster");
			Target monsterTarget = (Target) monsterGO.GetComponent(typeof(Target));
			
			targets.Add(monsterTarget);
			break;
			
		case Type.AllFriends:
			
			GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
			foreach (GameObject friend in friends) 
			{
				// A tagged object without a Target component adds a null entry.
				Target target = (Target) friend.GetComponent(typeof(Target));
				targets.Add(target);
			}
			break;
			
		case Type.AllEnemies:
			
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach (GameObject enemy in enemies)
			{
				Target target = (Target) enemy.GetComponent(typeof(Target));
				targets.Add(target);
			}
			break;
			
		case Type.AllBuildings:
			GameObject[] buildings = GameObject.FindGameObjectsWithTag("Building");
			foreach (GameObject building in buildings)
			{
				Target target = (Target) building.GetComponent(typeof(Target));
				targets.Add(target);
			}
			break;
		}
		
		// This is empty when no objects carry the tag for the chosen group.
		return targets;
	}
}
