using System.Collections.Generic;

[System.Serializable]
public class DataGame
{
    public float speed = 4;
    // Fever tiers: reaching combos[i] plays sound i + 3 and raises the speed to speed + i + 1.
    public List<int> combos = new List<int> { 10, 20, 30, 40 };
}
