/*
 * Toggles the console object on a device shake or a Space press. Acceleration passes through a
 * low-pass filter, and a large gap between raw and filtered values counts as a shake, after which
 * detection pauses briefly. Start relies on Console.instance already being set.
 */
using UnityEngine;
using System.Collections;

namespace TitanConsole
{
    public class ConsoleUIBinding : MonoBehaviour
    {

        public GameObject consoleGameObject;
        private Vector3 lowPassValue = Vector3.zero;

        private static float accelerometerUpdateInterval = 1.0f / 60.0f;
        private static float lowPassKernelWidthInSeconds = 1.0f;
        private static float shakeDetectionThreshold = 2.0f;
        /// <summary>
        /// Works out to about 0.0167, so the filtered value moves that fraction toward each new
        /// reading per frame.
        /// </summary>
        private static float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;

        bool isShakeDetected = false;
        private static float detectionWaitInterval = 0.6f;

        /// <summary>
        /// Blocks shake detection for detectionWaitInterval seconds so that one shake toggles the
        /// console only once.
        /// </summary>
        IEnumerator ShakeDetected()
        {
            isShakeDetected = true;
            yield return new WaitForSeconds(detectionWaitInterval);
            isShakeDetected = false;
        }

        void Start()
        {
            isShakeDetected = false;
            // Seeding the filter with the current reading stops the first frame from looking like
            // a shake.
            lowPassValue = Input.acceleration;

            if (Console.instance.defaultHide)
            {
                consoleGameObject.SetActive(false);
            }
        }

        void Update()
        {
            bool shouldShow = false;

            if (!isShakeDetected)
            {

                Vector3 acceleration = Input.acceleration;
                lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
                // Raw minus filtered keeps only sudden changes; a shake needs a squared size of at
                // least 2, a size of about 1.41.
                Vector3 deltaAcceleration = acceleration - lowPassValue;

                if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
                {
                    StartCoroutine(ShakeDetected());
                    shouldShow = true;
                }
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                // Space flips the flag, so a shake and a Space press in the same frame cancel out.
                shouldShow = !shouldShow;
            }

            // No toggling while any input field has focus, so typing a space in the console does
            // not close it.
            if (shouldShow && !UICamera.inputHasFocus)
            {
                if (consoleGameObject)
                {
                    consoleGameObject.SetActive(!consoleGameObject.activeSelf);
                }
            }

        }
    }

}
