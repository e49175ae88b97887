/*
 * Test component that preloads every design table in Awake, waits until DesignTableManager reports
 * Ready, then fetches HorseTestDesignTable.
 */
using UnityEngine;
using System.Collections;
using Game.Core.Design;
using Game.Core.Common;
using Game.Design.Table;


namespace Game.Test
{
    public class DesignTableTest : MonoBehaviour
    {

        void Awake()
        {
            SingletonBase<DesignTableManager>.Instance.PreloadAllDesignTable();
            StartCoroutine(WaitLoadDone());
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        IEnumerator WaitLoadDone()
        {
            // Ready is polled once per frame, with no time limit.
            while (!SingletonBase<DesignTableManager>.Instance.Ready)
            {
                yield return null;
            }

            HorseTestDesignTable testTable =
                SingletonBase<DesignTableManager>.Instance.GetDesignTable<HorseTestDesignTable>();
        }

    }
}
