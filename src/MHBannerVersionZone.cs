using System;

/// <summary>
/// A touchable area of a banner version; a zone that closes the modal closes it when touched.
/// </summary>
[Serializable]
public class MHBannerVersionZone
{
    public enum Type
    {
        BUTTON
    }

    public Type type;
    public bool closeModal;
}
