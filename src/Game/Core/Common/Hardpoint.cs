/*
 * Serializable pairing of a Transform with a Vector3 calibration angle. Both are kept in
 * serialized private fields, so Unity saves them with the owning object. The one-argument
 * constructor sets the angle to zero.
 */
using System;
using UnityEngine;

namespace Game.Core.Common
{
    [Serializable]
    public sealed class Hardpoint
    {
        [SerializeField]
        private Transform _hp;
        [SerializeField]
        private Vector3 _angleToCalibrate;

        public Hardpoint(Transform transform)
        {
            this._hp = transform;
            this._angleToCalibrate = Vector3.zero;
        }

        public Hardpoint(Transform transform, Vector3 angleToCalibrate)
        {
            this._hp = transform;
            this._angleToCalibrate = angleToCalibrate;
        }

        public Transform Hp
        {
            get { return _hp; }
            set { _hp = value; }
        }
        public Vector3 AngleToCalibrate
        {
            get { return _angleToCalibrate; }
            set { _angleToCalibrate = value; }
        }
    }
}
