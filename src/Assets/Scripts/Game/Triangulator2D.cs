/*
 * Declares Triangulator2D, a class with no members at all.
 */
using UnityEngine;

public class Triangulator2D {}
