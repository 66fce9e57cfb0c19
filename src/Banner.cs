using System;
using System.Collections.Generic;
using System.Globalization;
using CrossPromo;

/// <summary>
/// A banner the game may show: its type, the zones it shows in and its versions. Built from the
/// program's settings (MHBanner) or by a subclass that answers CanShow itself.
/// </summary>
public class Banner
{
    public string name;
    public MHxPromo.Type type;
    public List<MHxPromo.PlacementZone> placementZones = new List<MHxPromo.PlacementZone>();
    public List<MHBannerVersion> versions = new List<MHBannerVersion>();
    /// <summary>
    /// A further display condition; null when the banner has none.
    /// </summary>
    public IConditionValidator condition;
    DateTime lastDay = DateTime.MaxValue;

    public Banner()
    {
    }

    public Banner(MHBanner data)
    {
        name = data.name;
        type = MHxPromo.Type.Parse(data.type);
        placementZones.AddRange(data.placementZones);
        versions.AddRange(data.versions);
        if (!string.IsNullOrEmpty(data.endDate))
        {
            lastDay = DateTime.ParseExact(data.endDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }

    public bool IsExpired()
    {
        return DateTime.Now.Date > lastDay;
    }

    /// <summary>
    /// The first version for the orientation, or null.
    /// </summary>
    public MHBannerVersion GetVersion(MHBannerVersion.Orientation orientation)
    {
        return versions.Find(v => v.orientation == orientation);
    }

    /// <summary>
    /// A banner can show while it is not expired, its condition holds and it has a version for
    /// the orientation.
    /// </summary>
    public virtual bool CanShow(MHBannerVersion.Orientation orientation)
    {
        return !IsExpired() && (condition == null || condition.IsValid()) && GetVersion(orientation) != null;
    }
}
