/*
 * Defines plain enums for ad size, ad screen position, calendar units and in-app purchase
 * outcomes, with fixed numeric values.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using UnityEngine.Advertisements;
using PluginProps;
using Ionic.Zip;
namespace PluginProps
{
    public enum AdType
    {
        BANNER = 1,
        SQUARE = 2,
        LEADERBOARD = 3,
        LARGEBANNER = 4,
        SMARTBANNER = 5
    }

    public enum AdUserPos
    {
        /// <summary>
        /// Each position is an OR of bits: 2 is shared by the top row, 8 by the bottom row, 1 by
        /// the left column, 4 by the right column, 16 by LEFT and RIGHT, and 32 by TOP and BOTTOM.
        /// </summary>
        TOPLEFT = 3,
        TOP = 34,
        TOPRIGHT = 6,
        LEFT = 17,
        CENTER = 48,
        RIGHT = 20,
        BOTTOMLEFT = 9,
        BOTTOM = 40,
        BOTTOMRIGHT = 12
    }

    public enum AdUserType
    {
        BANNER = 1,
        SQUARE = 2
    }

    public enum CalendarUnit
    {
        /// <summary>
        /// Each unit is a distinct power of two starting at 4, so units combine with | and no unit
        /// uses 1 or 2.
        /// </summary>
        Year = 1 << 2,
        Month = 1 << 3,
        Day = 1 << 4,
        Hour = 1 << 5,
        Minute = 1 << 6,
        Second = 1 << 7,
        Week = 1 << 8
    }

    public enum InAppType
    {
        InAppNoPayment = 0,
        InAppNoWantToBuy = 1,
        InAppWantToBuy = 2,
        InAppFailed = 3,
        InAppRestored = 4,
        InAppRestoredFailed = 5,
        InAppBuyed = 6,
        InAppRefound = 7
    }
}
