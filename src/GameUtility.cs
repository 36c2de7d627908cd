using System.Collections.Generic;
using UnityEngine;

public static class GameUtility
{
    /// <summary>
    /// A hash of a system's coordinates that stays the same across runs.
    /// </summary>
    public static int HashCoord(Vector3Int coord)
    {
        unchecked
        {
            int hash = 17;
            hash = hash * 486187739 + coord.x;
            hash = hash * 486187739 + coord.y;
            hash = hash * 486187739 + coord.z;
            return hash;
        }
    }

    static readonly string[] syllables = { "ka", "ro", "ven", "tal", "mi", "sor", "dae", "lun", "qua", "zer", "hel", "ix", "no", "bra", "tus", "el" };

    /// <summary>
    /// The names of a system's planets, the same for the same system every time.
    /// </summary>
    public static List<string> GetPlanetNames(Vector3Int system)
    {
        System.Random random = new System.Random(HashCoord(system));
        List<string> names = new List<string>();
        while (names.Count < 8)
        {
            string name = "";
            int count = random.Next(2, 4);
            for (int i = 0; i < count; i++)
            {
                name += syllables[random.Next(syllables.Length)];
            }
            name = char.ToUpper(name[0]) + name.Substring(1);
            if (!names.Contains(name))
            {
                names.Add(name);
            }
        }
        return names;
    }

    /// <summary>
    /// The object tagged Planet nearest to the point, or null when there is none.
    /// </summary>
    public static GameObject NearestPlanetTo(Vector3 position)
    {
        GameObject nearest = null;
        float nearestDistance = Mathf.Infinity;
        foreach (GameObject planet in GameObject.FindGameObjectsWithTag("Planet"))
        {
            float distance = Vector3.Distance(position, planet.transform.position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = planet;
            }
        }
        return nearest;
    }
}
