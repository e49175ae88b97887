/*
 * One int constant of 10,000,000; int products with it overflow past a factor of 214, as 215 ×
 * 10,000,000 exceeds int.MaxValue.
 */
using UnityEngine;

public static class TimeDefine
{
    public const int DATE_TIME_SEC_PLACE = 10000000;
}
