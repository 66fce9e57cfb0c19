using System;

namespace CrossPromo
{
    /// <summary>
    /// One version of a banner, for one screen orientation. A miss-out version is the last-chance
    /// form of a sale.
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
    }
}
