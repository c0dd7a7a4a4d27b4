/*
 * Holds one Type value, Field or Boundary, set per GameObject in the inspector.
 */
using System;
using UnityEngine;


public class Grid : MonoBehaviour 
{
	public enum Type { Field, Boundary}
	
	public Grid.Type type;
}
