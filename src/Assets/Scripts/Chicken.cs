using UnityEngine;

/// <summary>
/// Marks a chicken of the farm (a Town_Chicken enemy): ChickenDeathOnClear looks for one under a chicken spawner
/// to play the chicken's death cry when the level is cleared.
/// </summary>
public class Chicken : MonoBehaviour
{
}
