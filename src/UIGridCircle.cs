/*
 * Lays out this object's children on an arc, in name order, around a fractional index that eases
 * toward IndexAngleOffset. Items outside the visible window move to a fixed hide position. Each
 * child is rotated about the local origin by its index distance times cellSize, placed
 * CellDistanct away, and shrunk by shrinkRate per index step from the centre, up to three steps.
 * Start lays out once and disables the component; setting repositionNow re-enables it, after which
 * Update springs the smoothed index and re-lays out every frame while enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGridCircle : UIWidgetContainer
{
    public delegate void OnReposition();

    public OnReposition onReposition;

    public float shrinkRate = 0.3f;

    public float cellSize = 15;

    /// <summary>
    /// Radius of the arc in local units: each shown item sits this far from the local origin.
    /// </summary>
    public float CellDistanct = 460;

    private bool mReposition;

    private bool mInitDone;

    /// <summary>
    /// Angular span shown on each side of the centre. Reposition clamps its absolute value into the
    /// range 30 to 60 and writes it back.
    /// </summary>
    public float DisplayAngleNum = 60f;

    private float DisplayAngleNumMax = 60f;

    private float DisplayAngleNumMin = 30f;

    public float DisplayStartAngle;

    public float IndexAngleOffset;

    /// <summary>
    /// Eased copy of IndexAngleOffset that Reposition actually lays out from; it differs from the
    /// target only while the spring in Update is still moving.
    /// </summary>
    private float IndexAngleOffsetSmooth;

    public float HideItemPosX;

    public float HideItemPosY;


    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                base.enabled = true;
            }
        }
    }

    private void Init()
    {
        mInitDone = true;
    }

    private void Start()
    {
        if (!mInitDone)
        {
            Init();
        }
        Reposition();
        // Disabling stops Update, so after this first layout the grid stays still until
        // repositionNow is set to true.
        base.enabled = false;
    }

    private void Update()
    {
        float _deltaTime = Time.deltaTime;
        IndexAngleOffsetSmooth = NGUIMath.SpringLerp(IndexAngleOffsetSmooth, IndexAngleOffset, 15f, _deltaTime);

        // SpringLerp approaches the target without landing on it exactly, so within 0.0001 the
        // value snaps to the target.
        if (Mathf.Abs(IndexAngleOffset - IndexAngleOffsetSmooth) <= 0.0001f)
        {
            IndexAngleOffsetSmooth = IndexAngleOffset;
        }

        // Forced to true, so the check below always passes and every enabled frame re-lays out.
        mReposition = true;
        if (mReposition)
        {
            Reposition();
        }
    }

    public static int SortByName(Transform a, Transform b)
    {
        // string.Compare orders by culture-aware text, not by number, so a child named 10 sorts
        // before one named 2.
        return string.Compare(a.name, b.name);
    }

    [ContextMenu("Execute")]
    public void Reposition()
    {
        // While playing, an active grid that is not yet initialised only flags the request, and
        // Start then performs it.
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
        {
            mReposition = true;
            return;
        }

        // A zero cellSize would divide by zero when counting items below, so nothing is moved.
        if (cellSize == 0)
        {
            return;
        }

        if (!mInitDone)
        {
            Init();
        }

        mReposition = false;
        var myTransform = transform;
        int _tempi;

        var TempTranList = new List<Transform>();

        for (_tempi = 0; _tempi < myTransform.childCount; _tempi++)
        {
            var trans3 = myTransform.GetChild(_tempi);

            if (trans3 != null)
            {
                TempTranList.Add(trans3);
            }
        }

        TempTranList.Sort(SortByName);

        DisplayAngleNum = Mathf.Abs(DisplayAngleNum);

        if (DisplayAngleNum >= DisplayAngleNumMax)
        {
            DisplayAngleNum = DisplayAngleNumMax;
        }

        if (DisplayAngleNum <= DisplayAngleNumMin)
        {
            DisplayAngleNum = DisplayAngleNumMin;
        }

        int listmax = TempTranList.Count;
        // Items shown on each side of the centre; for example, DisplayAngleNum 60 and cellSize 15
        // give 4.
        int viewobjnum = Mathf.CeilToInt(DisplayAngleNum / cellSize);

        if (viewobjnum < 2)
        {
            viewobjnum = 2;
        }

        // Integer halving: with 5 children at most 2 per side, and cell size is stretched to
        // spread them over the span. With fewer than 2 children the cell size is left as it is.
        if (viewobjnum > listmax/2 && listmax >= 2)
        {
            viewobjnum = Mathf.FloorToInt(listmax / 2);
            cellSize = DisplayAngleNum / (TempTranList.Count / 2);
        }

        // Keeps one side's span within 180 degrees. 180/viewobjnum is integer division, so
        // viewobjnum 7 gives 25. Like the stretch above, the new cellSize stays in the field for
        // later calls.
        if (viewobjnum*cellSize > 180)
        {
            cellSize = 180/viewobjnum;
        }

        // C# % keeps the dividend's sign, so a negative offset is folded into range: -1.5 with 5
        // children gives -1.5, then 3.5.
        float viewstartindex = IndexAngleOffsetSmooth % listmax;

        if (viewstartindex < 0)
        {
            viewstartindex = listmax - Mathf.Abs(viewstartindex);
        }

        for (_tempi = 0; _tempi < listmax; _tempi++)
        {
            var trans = TempTranList[_tempi];

            // Case 1 draws the item one full lap earlier (index minus count), case 2 one lap
            // later, case 3 at its own index, and case 4 hides it. This lets a window that crosses
            // index 0 or the end wrap around.
            var viewchoice = CheckToShow(_tempi, viewobjnum, viewstartindex, listmax);
            var _tempz = trans.localPosition.z;
            var _pivot = new Vector3(0, 0, 0);
            var _temppos = new Vector3();
            var _tempangleaxis = Quaternion.identity;

            float indexdistance = 0;

            if (viewchoice == 1)
            {
                // The angle is DisplayStartAngle minus the signed index distance times cellSize,
                // about the -Z axis, so the centre item lands exactly at DisplayStartAngle.
                _tempangleaxis = Quaternion.AngleAxis(DisplayStartAngle - (viewstartindex - (_tempi - listmax)) * cellSize, new Vector3(0f, 0f, -1f));
                indexdistance = Mathf.Abs(viewstartindex - (_tempi - listmax));

            }

            if (viewchoice == 2)
            {
                _tempangleaxis = Quaternion.AngleAxis(DisplayStartAngle - (viewstartindex - (_tempi + listmax)) * cellSize, new Vector3(0f, 0f, -1f));
                indexdistance = Mathf.Abs(viewstartindex - (_tempi + listmax));
            }

            if (viewchoice == 3)
            {
                _tempangleaxis = Quaternion.AngleAxis(DisplayStartAngle - (viewstartindex - _tempi) * cellSize, new Vector3(0f, 0f, -1f));
                indexdistance = Mathf.Abs(viewstartindex - _tempi);
            }

            // Caps the shrink: with shrinkRate 0.3, the smallest scale is 1 - 0.9 = 0.1.
            if (indexdistance >= 3)
            {
                indexdistance = 3;
            }
            _temppos = _pivot + _tempangleaxis * (new Vector3(1, 0, 0) * CellDistanct);
            _temppos.z = _tempz;
            trans.localPosition = (_temppos);
            trans.localScale = (new Vector3(1f - shrinkRate*indexdistance, 1f - shrinkRate*indexdistance, 1));

            // Hidden items get the hide position with z set to 0. Their scale is 1, because no
            // case above set indexdistance.
            if (viewchoice == 4)
            {
                trans.localPosition = new Vector3(HideItemPosX,HideItemPosY,0);
            }
        }

        if (onReposition != null)
        {
            onReposition();
        }
    }

    /// <summary>
    /// Example with 5 children, viewstartindex 0.5 and viewobjnum 2: the window runs from -1.5 to
    /// 2.5. Child 4 returns 1 (drawn at -1), children 0 to 2 return 3, and child 3 returns 4 and is
    /// hidden.
    /// </summary>
    public int CheckToShow(int i, int viewobjnum, float viewstartindex, int listmax)
    {
        if (viewstartindex - viewobjnum < 0 && i - listmax >= (viewstartindex - viewobjnum))
        {
            return 1;
        }
        else if (viewstartindex + viewobjnum >= listmax && i + listmax <= (viewstartindex + viewobjnum))
        {
            return 2;
        }
        else
        {
            if (i >= viewstartindex - viewobjnum && i <= viewstartindex + viewobjnum)
            {
                return 3;
            }
            else
            {
                return 4;
            }
            
        }
    }
}
