/*
 * Converts currency amounts through each currency's absoluteRatio, and treats a missing currency
 * as ratio zero.
 */
using UnityEngine;
using System.Linq;

namespace Vellatix.Dirt {
public static class GameBalance
{
    private static float GetBalance(GameCurrencyInfo gr)
    {
        var currencyInfo = gr;
        return currencyInfo != null ? currencyInfo.absoluteRatio : 0;
    }

    public static float GetAbsoluteCount(GameCurrencyInfo gr, int count)
    {
        return count / GetBalance(gr);
    }

    public static float Convert(int count, GameCurrencyInfo from, GameCurrencyInfo to)
    {
        var ratioFrom = GetBalance(from);
        var ratioTo = GetBalance(to);
        // For example, 10 with ratios 2 and 5 gives 10 / 2 * 5 = 25, and the float divisor makes
        // this a float division.
        return count / ratioFrom * ratioTo;
    }
}

}
