/*
 * Moves a guide object along a chain of baits and places per-horse child markers relative to it.
 * InitRabbits wraps each child named like rabbit_N in a Rabbit keyed by N and adds a Bait to it.
 * After StartRacing fetches the first target from racingMgr, each FixedUpdate turns toward that
 * bait and moves forward at racingMgr's speed. Once within ChangeBaitThreshold, it asks racingMgr
 * for the next bait and sets the threshold and horse animation state from that bait's flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Game.Racing;

public class RabbitCtrl : MonoBehaviour
{
	#region class Rabbit
	/* Class/Structure/Enum definitions */

    public class Rabbit
    {
        public Rabbit(Transform transform)
        {
            bait = transform.gameObject.AddComponent<Bait>();
            oriDiffX = transform.localPosition.x;
            curDiffX = oriDiffX;
        }

        //10Mtr / 50 = 0.2
        static float IntervalPosZ = 0.2f;

        public int curDiffZ;
        public float curDiffX;

        public Bait bait;

        public float oriDiffX;

        private struct BlockSpeedStrcut
        {
            public int path;
            public int spec;
        }

        public void ChangeDiffZ(int diffZ, float  path)
        {
            curDiffZ = diffZ;

            // Each diffZ unit is 0.2 local units on Z, so a diffZ of 25 puts the marker at z = 5.
            // Y is forced to 0 and X is kept.
            float localPosz = diffZ * IntervalPosZ;
            bait.transform.localPosition = new Vector3(bait.transform.localPosition.x, 0, localPosz);
        }

        /// <summary>
        /// Offsets add up from oriDiffX: starting at 1 and adding 0.5 twice gives x = 2.
        /// </summary>
        public void AddDiffX(float diffX)
        {
            curDiffX += diffX;
            bait.transform.localPosition = new Vector3(curDiffX, 0, bait.transform.localPosition.z);
        }
    }
	#endregion

    public float ChangeBaitThreshold = 2f;

    public Dictionary<int, Rabbit> rabbits = new Dictionary<int, Rabbit>();
    private float RotateSpeed = 2f;
    public Bait curBaitForRabbit;
	public RacingMgr racingMgr;
    public bool started;

    public void InitRabbits()
    {
        foreach (Transform t in transform)
        {
            // rabbit_
            int key = Convert.ToInt32(t.gameObject.name.Split(new char[] { '_' })[1]);

            Rabbit rabbit = new Rabbit(t);

            rabbits.Add(key, rabbit);
        }
    }

    public void Init()
    {
        InitRabbits();
    }

	public void StartRacing()
	{
		GetNextBaitForRabbit();
		started = true;
	}

    public void GetNextBaitForRabbit()
    {
		curBaitForRabbit = racingMgr.GetNextBaitForRabbit(curBaitForRabbit);
        // Corners use a wider 5-unit arrival radius and animation state 2. Gallop points use
        // radius 2 and leave the animation state unchanged.
        if (curBaitForRabbit.isCorner)
        {
            ChangeBaitThreshold = 5f;
			racingMgr.horseAniState = 2;
        }
        else if (curBaitForRabbit.GallopPoint)
        {
            ChangeBaitThreshold = 2f;
        }
        else
        {
            ChangeBaitThreshold = 2f;
			racingMgr.horseAniState = 1;
        }
    }

    private void FixedUpdate()
    {
        if(started == false)
        {
            return;
        }
        Running();
    }

	public Bait GetBaitOnRabbit(int horesID)
	{
		//Rabbit_[horseID]
		return rabbits[horesID].bait;
	}

    private void MovingTransform()
    {
		
        Quaternion targetRot = Quaternion.LookRotation(curBaitForRabbit.transform.position - transform.position);
        // Slerp by deltaTime times RotateSpeed turns only part of the way each step, so the
        // heading eases toward the bait. Meanwhile, Translate moves along the current facing in
        // local space.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * RotateSpeed);

		transform.Translate(Vector3.forward * racingMgr.rabbitCtrlSpeed * Time.deltaTime);
    }

    private bool IsNeedChangeBait()
    {
        float dis = Vector3.Distance(transform.position, curBaitForRabbit.transform.position);
        return dis < ChangeBaitThreshold ? true : false;
    }

    private void Running()
    {
        if (curBaitForRabbit != null)
        {
            MovingTransform();

            if (IsNeedChangeBait())
            {
                GetNextBaitForRabbit();
            }
        }
    }

    public void ChangeRabbitDiffZ(int rabbitIdx, int diff, float lane)
    {
        rabbits[rabbitIdx].ChangeDiffZ(diff, lane);
    }

    public void AddRabbitDiffX(int rabbitIdx, float diff)
    {
        rabbits[rabbitIdx].AddDiffX(diff);
    }

    public int GetRabbitDiffZ(int rabbitIdx)
    {
        return rabbits[rabbitIdx].curDiffZ;
    }
}
