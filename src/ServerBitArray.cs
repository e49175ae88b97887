/*
 * Holds a growable bit set as a list of 32-bit words, which can be read or written by whole word
 * or by bit number. Writes past the end pad the list with zero words first. Reads past the end
 * return 0 or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServerBitArray
{
    private List<UInt32> DwordRawData;

    public ServerBitArray()
    {
        DwordRawData = new List<UInt32>();
    }

    public int GetRawDataNum()
    {
        return DwordRawData.Count;
    }

    public void SetRawDataNum(int num)
    {
        // Changes only the list capacity, not Count, so GetRawDataNum keeps its old value and no
        // words are added.
        DwordRawData.Capacity = num;
    }

    /// <summary>
    /// A negative index is ignored. Example: on an empty list index 2 appends three zero words and
    /// then sets the last one.
    /// </summary>
    public void SetRawDataValue(int index, UInt32 value)
    {
        if (index >= 0 && index < DwordRawData.Count)
        {
            DwordRawData[index] = value;
        }
        else if (index >= DwordRawData.Count)
        {
            while (index >= DwordRawData.Count)
            {
                DwordRawData.Add((UInt32)0);
            }

            DwordRawData[index] = value;
        }
    }

    public UInt32 GetRawDataValue(int index)
    {
        if (index >= 0 && index < DwordRawData.Count)
        {
            return DwordRawData[index];
        }

        return 0;
    }

    /// <summary>
    /// Bit n lives in word n/32 at position n%32; for example bit 37 is bit 5 of word 1, with mask
    /// 0x20.
    /// </summary>
    public bool GetBit(int nID)
    {
        int nStartField = nID / 32;

        if (nStartField >= 0 && nStartField < DwordRawData.Count)
        {
            UInt32 mask = (UInt32)1 << (nID % 32);
            UInt32 dwAvaBits = DwordRawData[nStartField];
            UInt32 dwRet = dwAvaBits & mask;

            return dwRet == mask;
        }

        return false;
    }

    /// <summary>
    /// Grows the list so that word nID/32 exists before setting or clearing the bit, so later
    /// GetBit calls for that word see real data.
    /// </summary>
    public void SetBit(int nID, bool bitValue)
    {
        int nStartField = nID / 32;

        if (nStartField >= DwordRawData.Count)
        {
            while (nStartField >= DwordRawData.Count)
            {
                DwordRawData.Add((uint)0);
            }
        }

        if (nStartField >= 0 && nStartField < DwordRawData.Count)
        {
            UInt32 mask = (UInt32)1 << (nID % 32);

            if (bitValue)
            {
                DwordRawData[nStartField] |= mask;
            }
            else
            {
                DwordRawData[nStartField] &= (~mask);
            }
        }
    }
}
