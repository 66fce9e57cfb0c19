/*
 * A pooled UI piece lent out to a cross-promo banner. SetUsed records the owning banner,
 * subscribes to XPromoClosed, and saves the image's sprite, type and color along with the button's
 * pressed sprite. When that banner's close event arrives, or ReleaseObject is called directly, it
 * restores the saved visuals, removes click handlers and any ribbon child, returns to the pool,
 * resets its scale and clears its text.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using CrossPromo;
using UnityEngine;
using UnityEngine.UI;

public class XpromoModalPooledResource : MHBehaviour, IPoolRelease
{
    private Banner banner;
    Image imageComponent;
    Sprite originalSprite;
    Image.Type originalSpriteType;
    Color imageOriginalColor;
    Button buttonComponent;
    Sprite originalButtonPressedSprite;

    public void SetUsed(Banner banner)
    {
        this.banner = banner;
        EventBus.Instance.AddListener<XPromoChannel.XPromoClosed>(this, XPromoClosed);

        imageComponent = GetComponent<Image>();
        if (imageComponent != null)
        {
            originalSprite = imageComponent.sprite;
            originalSpriteType = imageComponent.type;
            imageOriginalColor = imageComponent.color;
        }

        buttonComponent = GetComponent<Button>();
        if (buttonComponent != null)
        {
            originalButtonPressedSprite = buttonComponent.spriteState.pressedSprite;
        }
    }

    private void XPromoClosed(XPromoChannel.XPromoClosed e)
    {
        // Banners are compared by reference; close events from other banners are ignored.
        if (e.banner == banner)
        {
            ReleaseObject();
        }
    }

    public void ReleaseObject()
    {
        // Unsubscribes first, so a later close event can't release the object a second time.
        EventBus.Instance.RemoveAllListeners(this);

        // The saved values are restored only for components that were found in SetUsed.
        if (imageComponent != null)
        {
            imageComponent.sprite = originalSprite;
            imageComponent.type = originalSpriteType;
            imageComponent.color = imageOriginalColor;
        }

        if (buttonComponent != null)
        {
            // spriteState is a struct, so it is copied, changed, and assigned back.
            var spriteState = buttonComponent.spriteState;
            spriteState.pressedSprite = originalButtonPressedSprite;
            buttonComponent.spriteState = spriteState;
        }

        // Unity's overloaded equality reports a destroyed object as null, so these checks catch a
        // component or GameObject destroyed before the close.
        if (this == null)
        {
            Debug.LogError("XpromoModalPooledResource comp was destroyed before XpromoClosed");
            return;
        }

        if (gameObject == null)
        {
            Debug.LogError("XpromoModalPooledResource GO was destroyed before XpromoClosed");
            return;
        }

        // Every XPromoClickHandler on this object is destroyed before the object goes back to the
        // pool.
        var clickHandlers = GetComponents<XPromoClickHandler>();
        if (clickHandlers != null && clickHandlers.Length > 0)
        {
            for (int i = 0; i < clickHandlers.Length; i++)
            {
                Destroy(clickHandlers[i]);
            }
        }

        RibbonViewModel ribbonComp = GetComponentInChildren<RibbonViewModel>();
        if (ribbonComp)
        {
            // The ribbon's whole GameObject is destroyed, not just its component.
            Destroy(ribbonComp.gameObject);
        }

        PoolManager.ReleaseObject(gameObject);
        // Scale, banner and text are reset after the handoff to the pool.
        transform.localScale = Vector3.one;
        banner = null;

        var text = GetComponent<Text>();
        if (text != null)
        {
            text.text = string.Empty;
        }
    }

    void OnDestroy()
    {
        // Destruction only unsubscribes and clears the banner; the object is not returned to the
        // pool.
        Debug.LogWarning("TODO banners should put the objects back to pool");

        EventBus.Instance.RemoveAllListeners(this);
        banner = null;
    }


}
