/*
 * Holds a static event whose handlers receive an int amount.
 */
using System;

public static class MoneyEvents
{
    public static event Action<int> OnAddMoney;
}
