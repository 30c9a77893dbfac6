/*
 * Shows a 3, 2, 1, 0 countdown at the start of a round and then announces that it has finished.
 */
using UnityEngine;
using SoulEngine.UI;
using SoulEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BlackHole
{
    /// <summary>
    /// 开始前3,2,1的倒计时
    /// </summary>
    public class UiPlayGameStartPanel : UiPanel
    {
        public Text LabStartGameDownTime;
        int _startTime = 3;
        protected override void Awake()
        {
            base.Awake();
            LabStartGameDownTime = UIComponents["Lab_StartGameDownTime"].GetComponent<Text>();
            // Calls StartGame at once and then every second. The label shows 3, 2, 1 and 0 on four
            // ticks. On the tick that shows 0 the counter drops below zero, so the panel hides,
            // stops repeating and dispatches Game_StartDownTimeFinish, which UiPlayMediator
            // listens for.
            InvokeRepeating("StartGame", 0, 1);
        }

        protected override void Start()
        {
            base.Start();
            transform.localPosition = new Vector3(0, 388, 0);
        }

        void StartGame()
        {
            LabStartGameDownTime.text = _startTime.ToString();
            AnimMgr.EnlargeAndShrink(LabStartGameDownTime.transform, 1.6f, 0.4f);
            _startTime--;
            if (_startTime < 0)
            {
                Hide();
                CancelInvoke();
                EventControl.Dispatch(this, "Game_StartDownTimeFinish");

            }

        }
    }
}
