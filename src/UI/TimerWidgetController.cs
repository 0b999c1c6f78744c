using System;
using BELNEZA.Client;
using TMPro;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Counts down to an end time each frame, and calls back once when it has passed.
    /// </summary>
    public class TimerWidgetController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _TimeLabel;

        private double _endTime;
        private Action _onComplete;
        private string _format;
        private bool _ended = true;

        public TextMeshProUGUI TimeLabel
        {
            get { return _TimeLabel; }
        }

        /// <summary>
        /// The time left shows as hours:minutes:seconds, put into the format when one is given.
        /// </summary>
        public void Init(double endTime, Action onComplete, string format = null)
        {
            _endTime = endTime;
            _onComplete = onComplete;
            _format = format;
            _ended = false;
            Update();
        }

        private void Update()
        {
            if (_ended)
            {
                return;
            }
            double left = Math.Max(0, _endTime - ClientManager.Instance.GetUTCTime());
            TimeSpan span = TimeSpan.FromSeconds(Math.Ceiling(left));
            string time = string.Format("{0:00}:{1:mm\\:ss}", (int)span.TotalHours, span);
            _TimeLabel.SetText(_format == null ? time : string.Format(_format, time));
            if (left <= 0)
            {
                _ended = true;
                if (_onComplete != null)
                {
                    _onComplete();
                }
            }
        }
    }
}
