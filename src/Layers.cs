/*
 * Holds fixed layer numbers 12 to 15 for ship, projectile, water and terrain.
 */
using UnityEngine;

public class Layers {
    public const int SHIP = 12;
    public const int PROJECTILE = 13;
    public const int WATER = 14;
    public const int TERRAIN = 15;
}
