/*
 * Highlights one connector of the tournament tree by changing sprites. The base class swaps the
 * sprite on its own Image, choosing the vertical or horizontal highlight by isVertical. The
 * overlay subclass leaves that Image alone and instead shows or hides a highlight Image on its
 * first child.
 */
using Jalbelio.Base;
using UnityEngine;
using UnityEngine.UI;

namespace AlraVex
{
    public class TreeBracketViewModel : MHBehaviour
    {
        public Sprite defaultImage;
        public Sprite highlightImage;
        public Sprite highlightVerticalImage;

        public bool isVertical;

        /// <summary>
        /// Requires an Image component on the same GameObject. Turning the highlight off always
        /// restores defaultImage.
        /// </summary>
        public virtual void SetHighlight(bool newValue)
        {
            if(newValue)
            {
                if (isVertical)
                {
                    GetComponent<Image>().sprite = highlightVerticalImage;
                }
                else
                {
                    GetComponent<Image>().sprite = highlightImage;
                }
            }
            else
            {
                GetComponent<Image>().sprite = defaultImage;
            }
        }
    }

    public class TreeBracketViewModelWithOverlay : TreeBracketViewModel
    {
        /// <summary>
        /// Image on the first child. The GameObject must have at least one child, and that child
        /// must carry an Image.
        /// </summary>
        Image highlight;

        private void Start()
        {
            GetHighlightGO();

            highlight.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fetched lazily, and called from SetHighlight as well as Start, because SetHighlight can
        /// run before Start.
        /// </summary>
        void GetHighlightGO()
        {
            if(highlight == null)
            {
                var child = transform.GetChild(0);

                highlight = child.GetComponent<Image>();
            }
        }

        public override void SetHighlight(bool newValue)
        {
            GetHighlightGO();

            highlight.gameObject.SetActive(newValue);

            if(newValue)
            {
                if (isVertical)
                {
                    highlight.sprite = highlightVerticalImage;
                }
                else
                {
                    highlight.sprite = highlightImage;
                }

                // The image type follows whether the sprite shown has borders: Sliced if it does,
                // Simple if not or if there is none.
                if (highlight.sprite != null && highlight.sprite.border != Vector4.zero)
                    highlight.type = Image.Type.Sliced;
                else
                    highlight.type = Image.Type.Simple;
            }
            else
                highlight.sprite = null;
        }
    }
}
