using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AlraVex
{
    /// <summary>
    /// Makes a card or pile object tappable: a click runs onTap, which the board view sets.
    /// </summary>
    public class BoardTapTarget : MonoBehaviour, IPointerClickHandler
    {
        public Action onTap;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onTap != null)
            {
                onTap();
            }
        }
    }
}
