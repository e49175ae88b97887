/*
 * One method that builds an int-to-float dictionary from three int inputs.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IGetFinalDiffZ
{
    Dictionary<int, float> GetFinalDiffZ(int _spacMax,int specMin,int rankingCount);
}
