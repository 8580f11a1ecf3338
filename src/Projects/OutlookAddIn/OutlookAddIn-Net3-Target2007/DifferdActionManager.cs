/*
 * Batches string keys and runs one callback once no key has arrived for the set delay. Each added
 * key restarts a stopped timer, and the timer's elapsed handler runs the callback and then empties
 * the buffer. The callback reads the keys through GetActions, which returns the live dictionary.
 */
namespace OutlookAddInNet3Target2007
{
    using System.Collections.Generic;
    using System.Timers;

    //Timer를 이용해 주어진 작업을 지연시킨다.
    //N초 동안 특정 작업을 수행하지 않는 것은 해당 작업을 불필요하다고 판단한다.
    public class DifferdActionManager
    {
        public delegate void differdActionDelegate();

        private differdActionDelegate _actionDelegate;

        private Timer _timer;
        private Dictionary<string, int> _dicKeyBuffer;
        private int _iDifferTime = 300;

        public int DifferTime
        {
            set { _iDifferTime = value; }
            get { return _iDifferTime; }
        }

        public DifferdActionManager(int iDifferTime, differdActionDelegate actionHandler)
        {
            _iDifferTime = iDifferTime;
            _timer = new System.Timers.Timer();
            _timer.Interval = _iDifferTime;
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            // Stays idle until the first key arrives.
            _timer.Stop();

            _dicKeyBuffer = new Dictionary<string, int>();
            _actionDelegate += actionHandler;
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();
            if (_actionDelegate != null)
                _actionDelegate();

            // Cleared only after the callback, so the callback sees every key gathered during the
            // quiet period.
            _dicKeyBuffer.Clear();

        }

        public void AddActionKey(string sKey)
        {
            // Stop then Start restarts the countdown. With 2000 ms, keys at 0 and 1500 ms give one
            // callback at 3500 ms.
            _timer.Stop();
            if (!_dicKeyBuffer.ContainsKey(sKey))
                _dicKeyBuffer.Add(sKey, 0);
            _timer.Start();
        }

        public Dictionary<string, int> GetActions()
        {
            return _dicKeyBuffer;
        }
    }
}
