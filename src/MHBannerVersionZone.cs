using System;

/// <summary>
/// An area of a banner version: a button or a text, showing its text; a zone that closes the modal
/// closes it when touched.
/// </summary>
[Serializable]
public class MHBannerVersionZone
{
    public enum Type
    {
        BUTTON,
        TEXT
    }

    public Type type;
    public bool closeModal;
    public string text = "";
}
