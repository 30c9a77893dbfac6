/*
 * Count-up timer component: ticks at once and then every interval seconds, with CurrentTime
 * rising in exact interval steps up to total, where it stops.
 */
namespace SoulEngine
{
    using UnityEngine;

    public class Timer : MonoBehaviour
    {
        public float CurrentTime;
        private float _total;
        private float _interval;
        private System.Action _tick;

        public void StartInvokeRepeating(float total, float interval, System.Action tick)
        {
            CancelInvoke();
            CurrentTime = 0;
            _total = total;
            _interval = interval;
            _tick = tick;
            InvokeRepeating("Tick", 0, interval);
        }

        private void Tick()
        {
            if (CurrentTime >= _total)
            {
                CancelInvoke();
            }
            _tick();
            CurrentTime += _interval;
        }
    }
}
