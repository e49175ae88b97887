/*
 * Turns a press and drag on an NGUI panel into single steps of a UIGridCircle's IndexAngleOffset.
 * Press records the hit point, its angle from world up around the grid, and a plane through that
 * point. Drag projects each touch onto that plane and steps the grid once when the angle has
 * changed by more than ActivableAngle since the press.
 */
using UnityEngine;


[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class UIScrollViewCircle : MonoBehaviour
{
    public delegate void OnDragFinished();
    public delegate void OnDrag();

    public OnDragFinished onDragFinished;
    public OnDrag onDrag;

    private Transform mTrans;

    private UIPanel mPanel;
    Plane mPlane;
    Vector3 mLastPos;
    public UIGridCircle _grid;
    bool DragStart;
    private float mLastGridAngle;

    public float ActivableAngle = 10;

    public UIPanel panel { get { return mPanel; } }

    void Awake()
    {
        mTrans = transform;
        mPanel = GetComponent<UIPanel>();
        // A panel without clipping is given ConstrainButDontClip, so its content is constrained
        // but not clipped.
        if (mPanel.clipping == UIDrawCall.Clipping.None)
        {
            mPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
        }
    }

    void OnDestroy()
    {
    }

    void Start()
    {
        if (_grid == null)
        {
            Debug.LogWarning("You have to set the parameter for Grid, the file name must be [UIGridCircle]");
        }
    }

    [ContextMenu("Reset Clipping Position")]
    public void ResetPosition()
    {
        if (NGUITools.GetActive(this))
        {
        }
    }

    public void Press(bool pressed)
    {
        if (enabled && NGUITools.GetActive(gameObject))
        {
            if (pressed)
            {
                mLastPos = UICamera.lastHit.point;
                mLastGridAngle = GetGridAngle(mLastPos);
                // The plane faces along the panel's back direction and passes through the hit
                // point, so later touches are measured in the panel's own plane.
                mPlane = new Plane(mTrans.rotation*Vector3.back, mLastPos);
                DragStart = true;
            }

            else if (onDragFinished != null)
            {
                onDragFinished();
            }
        }
    }

    private float GetGridAngle(Vector3 pos)
    {
        if (_grid != null)
        {
            // Vector3.Angle is unsigned, 0 to 180, measured from world up, so points mirrored left
            // and right of the grid give the same angle.
            float _angle = Vector3.Angle(new Vector3(0f,1f,0f),pos - _grid.transform.position);
            return _angle;
        }

        return 0;
    }

    public void Drag()
    {
        if (enabled && NGUITools.GetActive(gameObject) && _grid != null)
        {
            Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
            float dist = 0f;

            if (mPlane.Raycast(ray, out dist))
            {
                Vector3 currentPos = ray.GetPoint(dist);
                float _gridangle = GetGridAngle(currentPos);
                // mLastGridAngle is not updated during the drag, so diff is the total swing since
                // the press. For example, a press at 40 and a drag to 52 give -12, past -10, so
                // the offset grows by one, and DragStart then blocks further steps.
                float diff = mLastGridAngle - _gridangle;

                if (DragStart)
                {
                    if (diff > ActivableAngle)
                    {
                        _grid.IndexAngleOffset--;
                        DragStart = false;
                    }
                    else if (diff < -ActivableAngle)
                    {
                        _grid.IndexAngleOffset++;
                        DragStart = false;
                    }
                }
                // Re-enables the grid so that its Update eases toward the new offset.
                _grid.repositionNow = true;

            }

            if (onDrag != null)
            {
                onDrag();
            }




        }
    }

}
