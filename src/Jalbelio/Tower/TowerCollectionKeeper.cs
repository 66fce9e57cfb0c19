/*
 * Builds, on the first read of cachePrefabBySlot, a dictionary from each entry of containers to
 * its prefabs, then returns that same dictionary, ignoring later changes to containers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalbelio.Tower
{
    /// <summary>
    /// A collection of tower decorations: its containers, and their prefabs by container.
    /// </summary>
    public class TowerCollectionKeeper : ScriptableObject
    {
        public List<Container> containers = new List<Container>();

        private Dictionary<Container, List<GameObject>> cache;

        public Dictionary<Container, List<GameObject>> cachePrefabBySlot
        {
            get
            {
                if (cache == null)
                {
                    cache = new Dictionary<Container, List<GameObject>>();
                    foreach (Container c in containers)
                    {
                        // Assigning by key, not Add, lets a repeated container overwrite its entry
                        // instead of throwing.
                        cache[c] = c.prefabs;
                    }
                }
                return cache;
            }
        }
    }
}
