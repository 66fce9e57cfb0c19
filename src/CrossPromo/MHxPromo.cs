namespace CrossPromo
{
    /// <summary>
    /// The cross-promo vocabulary: banner types, the placement zones they show in, and the
    /// parameters the game can update.
    /// </summary>
    public class MHxPromo
    {
        /// <summary>
        /// A banner type. Types are the static instances below, so a null type can stand for any
        /// type; ToString gives the name.
        /// </summary>
        public class Type
        {
            public static readonly Type EMPTY_SLOT = new Type("EMPTY_SLOT");
            public static readonly Type MOBILE_SALE = new Type("MOBILE_SALE");
            public static readonly Type DIRECT_BUTTON = new Type("DIRECT_BUTTON");
            public static readonly Type BANNER = new Type("BANNER");

            private static readonly Type[] all = { EMPTY_SLOT, MOBILE_SALE, DIRECT_BUTTON, BANNER };

            private readonly string name;

            private Type(string name)
            {
                this.name = name;
            }

            /// <summary>
            /// The type with this name; an unknown name throws, as Enum.Parse does.
            /// </summary>
            public static Type Parse(string name)
            {
                foreach (Type type in all)
                {
                    if (type.name == name)
                    {
                        return type;
                    }
                }
                throw new System.ArgumentException("Unknown cross-promo type " + name);
            }

            public override string ToString()
            {
                return name;
            }
        }

        public enum PlacementZone
        {
            INTERSTITIAL_START_APP,
            INTERSTITIAL_BEFORE_NAGGING,
            INTERSTITIAL_BEFORE_ROUND_SP,
            INTERSTITIAL_AFTER_TOURNEY_WIN_CLOSED,
            INTERSTITIAL_AFTER_MAIN_SALE_CLOSED,
            INTERSTITIAL_MORE_GAMES_BUTTON,
            DIRECT_BUTTON_MAIN_MENU,
            BANNER_IN_GAME_ROUND_1,
            BANNER_IN_GAME_ROUND_2,
            BANNER_IN_GAME_ROUND_3
        }

        /// <summary>
        /// Parameters sent with XPromoChannel.UpdateParam; the game sends none.
        /// </summary>
        public enum Param
        {
        }
    }
}
