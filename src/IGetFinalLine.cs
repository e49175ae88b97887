/*
 * Two methods: one taking an int id, one with no arguments.
 */
using UnityEngine;

public interface IGetFinalLine
{
    void GetFinalLineCut(int _horseID);
    void SetReplayCutHorse();
}
