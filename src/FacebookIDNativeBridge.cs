/*
 * Provides a static accessor, MHFacebookID, which returns null unconditionally.
 */
using Jalbelio.Base;

public class FacebookIDNativeBridge : MHModel {
    // IDENTIFYING:
    public static string MHFacebookID () {
        return null;
    }
}
