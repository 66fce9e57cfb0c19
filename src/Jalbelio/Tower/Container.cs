using System.Collections.Generic;
using UnityEngine;

namespace Jalbelio.Tower
{
    /// <summary>
    /// A place on the tower's background for decorations, and the decoration prefabs that may go
    /// there.
    /// </summary>
    [System.Serializable]
    public class Container
    {
        public string slot;
        public List<GameObject> prefabs = new List<GameObject>();
    }
}
