using System;
using UnityEngine;

namespace CrossPromo
{
    /// <summary>
    /// One version of a banner, for one screen orientation. A miss-out version is the last-chance
    /// form of a sale. Its background takes the color, and its zones are shown in order.
    /// </summary>
    [Serializable]
    public class MHBannerVersion
    {
        public enum Orientation
        {
            PORTRAIT,
            LANDSCAPE
        }

        public string name;
        public Orientation orientation;
        public bool isMissOut;
        public Color color = Color.white;
        public MHBannerVersionZone[] zones = new MHBannerVersionZone[0];
    }
}
