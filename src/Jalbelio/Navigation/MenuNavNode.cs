/*
 * A navigation node that accepts any arguments, keeps the screen it is attached to and shows the
 * tests/EndGamePopup resource as a modal; detaching does nothing.
 */
using UnityEngine;
using Jalbelio.Events;
using Jalbelio.Navigation;
using AlraVex;
using AlraVex.Models;

namespace Jalbelio.Navigation {
    public class MenuNavNode : Node {
        public MenuNavNode() {
        }

        public override bool IsValid (object args) {
            return true;
        }

        public override void Attach (MHScreen screen, object args) {
            this.screen = screen;

            AttachModalWithCallback(
                GetResourceSlug("tests/EndGamePopup", null),
                screen);
        }

        public override void Deattach (MHScreen screen, object args) {
             
        }

        public override string GetFeatureSlug() {
            return "menu_nav";
        }
    }
}
