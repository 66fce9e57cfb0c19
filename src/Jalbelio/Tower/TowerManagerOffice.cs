using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.Events;
using UnityEngine;

namespace Jalbelio.Tower
{
    /// <summary>
    /// Keeps the tower's build data (Resources/Tower/&lt;name&gt;) and its background: pieces of
    /// floorsHeight floors each, built from the layouts for the floors around the current one and
    /// recycled once they fall below it. It provides itself when made.
    /// </summary>
    public class TowerManagerOffice : MHModel
    {
        /// <summary>
        /// How many floors above the current one the background shows.
        /// </summary>
        public int floorsVisibleAbove = 3;

        protected Dictionary<int, TowerBackgroundPieceVM> pieces = new Dictionary<int, TowerBackgroundPieceVM>();

        public TowerManagerOffice()
        {
            EventBus.Instance.Publish(new StickyChannel.ProviderRequestAsync<TowerManagerOffice>(this));
        }

        public List<T> GetTowerDataFromBuild<T>(string name) where T : Object
        {
            return new List<T>(Resources.LoadAll<T>("Tower/" + name));
        }

        /// <summary>
        /// Recycles the pieces under parent that are out of sight below currentFloor, then builds
        /// the missing ones from the first layout up to floorsVisibleAbove floors above it.
        /// </summary>
        public void BuildBackground(Transform parent, int currentFloor)
        {
            List<GameObject> layouts = GetTowerDataFromBuild<GameObject>("TowerLayouts");
            if (layouts.Count == 0)
            {
                return;
            }
            foreach (int bottom in new List<int>(pieces.Keys))
            {
                TowerBackgroundPieceVM piece = pieces[bottom];
                if (piece == null || piece.transform.parent != parent || piece.CanBeRecycled(currentFloor))
                {
                    pieces.Remove(bottom);
                    if (piece != null)
                    {
                        PoolManager.ReleaseObject(piece.gameObject);
                    }
                }
            }
            int height = layouts[0].GetComponent<TowerBackgroundPieceVM>().floorsHeight;
            for (int bottom = 1; bottom <= currentFloor + floorsVisibleAbove; bottom += height)
            {
                if (pieces.ContainsKey(bottom))
                {
                    continue;
                }
                GameObject go = PoolManager.SpawnObject(layouts[(bottom / height) % layouts.Count]);
                go.transform.SetParent(parent, false);
                TowerBackgroundPieceVM piece = go.GetComponent<TowerBackgroundPieceVM>();
                piece.Init();
                piece.Build(bottom);
                if (piece.CanBeRecycled(currentFloor))
                {
                    PoolManager.ReleaseObject(go);
                    continue;
                }
                pieces[bottom] = piece;
            }
        }
    }
}
