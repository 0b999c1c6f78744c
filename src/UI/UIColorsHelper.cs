using BELNEZA.Client.Consumables;
using UnityEngine;

namespace UI
{
    public static class UIColorsHelper
    {
        /// <summary>
        /// The colour of a currency; the fallback for any other type.
        /// </summary>
        public static Color GetCurrencyColor(Types type, Color fallback = default(Color))
        {
            switch (type)
            {
                case Types.HardCurrency:
                    return new Color(0.85f, 0.35f, 1f);
                case Types.SoftCurrency:
                    return new Color(1f, 0.8f, 0.2f);
            }
            return fallback;
        }
    }
}
