/*
 * Drives one horse during a race or replay. StartRun must come after Awake and SetData. It
 * attaches a HorseHeadTrigger to the head bone, whose trigger hits call back into CheckWin,
 * CheckReplayPoint and the gallop methods, and it takes a bait from the race manager as the
 * target. LateUpdate steers and moves the horse toward that target each frame. FixedUpdate
 * switches the running animations as the shared RacingMgr reports straight and curve sections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

public class HorseCtrl : MonoBehaviour
{
    [SerializeField]
    private float _nowSpeed;
    public float NowSpeed { get { return _nowSpeed; } }

    private HorseHeadTrigger _horseHeadTrigger;
    private kAnimatedTexture_Ext _horseShadow;

    public HorseData data;
    private Transform target;
    private Bait nowPoint;
    public bool _started;
    private CharacterController _chaCtrl;
    private Animator _animator;


    private bool passLine = false;

    private float _damping = 2f;

    private float _ChanceChangeToGallopAniTime = 0.175f;

    private Vector3 _flowSpeed = Vector3.zero;

    public float closeToRabbitTime = 0.5f;

    private float _aniSpeedDenominator = 1.1f;

    private int _shadowAniSpeed = 32;

    public bool replay = false;

    private RacingMgr _racingMgr;

    /// <summary>
    /// Latch so that each track-state change switches animation once: it is set on entering or
    /// leaving a curve and cleared on the next straight.
    /// </summary>
    private bool _ischangeToCorner = false;

    /// <summary>
    /// The Animator and the fx_shadow/run01 child with kAnimatedTexture_Ext must exist, otherwise
    /// Awake throws.
    /// </summary>
    void Awake()
    {
        _animator = GetComponentInChildren<Animator>();
        _animator.SetBool("Run", false);   
        _racingMgr = FindObjectOfType<RacingMgr>();
        _horseShadow = transform.FindChild("fx_shadow/run01").GetComponent<kAnimatedTexture_Ext>();
    }

    public void StartRun()
    {
        _horseHeadTrigger =
            transform.FindChild(
                "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 Neck1/Bip001 Neck2/Bip001 Neck3/Bip001 Head/hp_top")
                .gameObject.AddComponent<HorseHeadTrigger>();
        _horseHeadTrigger.TransmitHorseCtrl(this);
        _started = true;   
        _animator.SetBool("Run", true);
        GetNextTarget();
    }

    void FixedUpdate()
    {
        if (_started == false)
            return;

        // The exit-curve state sets the latch without changing animation, so Run_02 stays on until
        // the next straight resets Run_02 and Run.
        if (_racingMgr.horseAniState == RacingSimu.HorseAniState.STATE_STRIAGHTLINE && _ischangeToCorner == true)
        {
            _ischangeToCorner = false;
            StraightLineAni();
        }
        else if (_racingMgr.horseAniState == RacingSimu.HorseAniState.STATE_ENTRANCE_CURVE && _ischangeToCorner == false)
        {
            _ischangeToCorner = true;
            CornerAni();
        }
        else if (_racingMgr.horseAniState == RacingSimu.HorseAniState.STATE_EXISTENCE_CURVE && _ischangeToCorner == false)
        {
            _ischangeToCorner = true;
        }
    }

    public void ChanceToGallopAni()
    {
        StartCoroutine(WaitTimeChanceToGallopAni());
    }

    IEnumerator WaitTimeChanceToGallopAni()
    {
        yield return new WaitForSeconds(_ChanceChangeToGallopAniTime);
        // The int overload excludes the upper bound, so values run from 1 to 30. Each 0.175 s wait
        // therefore has a 1 in 30 chance to switch to a gallop; otherwise a new wait starts.
        int ChangeAniChance = (int)Random.Range(1, 31);
        if (ChangeAniChance == 1)
        {
            ChangeToGallopAni();
        }
        else
        {
            StartCoroutine(WaitTimeChanceToGallopAni());
        }
    }

    void StraightLineAni()
    {
        _animator.SetBool("Run_02", false);
        _animator.SetBool("Run", true);
    }
    void CornerAni()
    {
        _animator.SetBool("Run_02", true);
    }

    public void ChangeToGallopAni()
    {
        StopCoroutine(WaitTimeChanceToGallopAni());
        // Values are 1 or 2, picking Gallop or Gallop2 with equal odds.
        int GallopType = (int)Random.Range(1, 3);       
        if (GallopType == 1)
        {
            _animator.SetBool("Gallop", true);
        }
        else if (GallopType == 2)
        {
            _animator.SetBool("Gallop2", true);
        }
    }


    void LateUpdate()
    {
        if (_started == false)
            return;
        Running();
    }

    void Running()
    {
        if (target)
        {
            // Rotation eases toward the target by deltaTime × 2 per frame, about 0.033 at 60 fps.
            // SmoothDamp moves the position with a 0.5 s smoothing time and carries its velocity
            // in _flowSpeed between frames, so resetting that field would restart the damping.
            Quaternion rotation = Quaternion.LookRotation(target.transform.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * _damping);
            transform.position = Vector3.SmoothDamp(transform.position, target.transform.position, ref _flowSpeed, closeToRabbitTime);
        }
    }

    public void CheckReplayPoint()
    {
        data.racingMgr.SetReplayData();
    }

    public void CheckWin()
    {
        // Live mode counts only the first line crossing; in replay mode every crossing is handled,
        // because the replay flag bypasses this check.
        if (passLine == true && replay == false)
            return;


        if (replay == true)
        {
            data.racingMgr.CutFlash();
            var panelRacing = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance.GetPanel("panel_racing");
            panelRacing.SendMessage("FinalRankPrint", data.id);
            replay = false;
            _racingMgr._replayOreder++;
        }
        else
        {
            passLine = true;
            _racingMgr._isNeedRankingHorse = false;
            data.racingMgr.GetLine(data.id);
            _racingMgr.ShowFinalRank();
        }
    }

    public void SetData(HorseData _data)
    {
        data = _data;
    }

    private void GetNextTarget()
    {
        // The manager is given the current bait, which is null at the start; a null result stops
        // both the movement and the animation switching.
        nowPoint = data.racingMgr.GetNextBaitForHorse(data.id, nowPoint);
        if (nowPoint == null)
        {
            _started = false;
        }
        else
        {
            target = nowPoint.transform;
        }
    }

    public void SetAnimationSpeed(float _speed)
    {
        // On the curve-exit state the speed is divided by 1.1, e.g. 2.2 becomes 2.0.
        if (_racingMgr.horseAniState == RacingSimu.HorseAniState.STATE_EXISTENCE_CURVE)
        {
            _animator.speed = _speed/_aniSpeedDenominator;
        }
        else
        {
            _animator.speed = _speed;
        }
    }

    public void Freeze(bool _bool)
    {
        if (_bool == true)
        {
            _animator.StopPlayback();           
            _horseShadow.fps = _shadowAniSpeed;
        }
        else
        {
            _animator.StartPlayback();
            _horseShadow.fps = 0;
        }
    }
}

public class HorseData
{
    public int id;
    public RacingMgr racingMgr;
    public int rank = 0;
    public Dictionary<int, float> _speed = new Dictionary<int, float>();
}
