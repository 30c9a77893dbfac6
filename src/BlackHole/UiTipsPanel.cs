/*
 * Queues skin-unlock events and plays their banners one at a time through a child unlock panel,
 * starting the next queued skin from each banner's completion callback.
 */
using System.Collections.Generic;
using SoulEngine;
using SoulEngine.UI;
using UnityEngine;

namespace BlackHole
{
    public class UiTipsPanel : UiPanel
    {
        //解锁皮肤的缓存
        private List<int> _unLockSkinBuffer = new List<int>();
        /// <summary>
        /// False while a banner is playing, so new unlocks only join the queue.
        /// </summary>
        private bool isCanPlay = true;

        protected override void Awake()
        {
            base.Awake();
            isCanPlay = true;

            NewChildPanel<UiSkinUnlockTipsPanel>("UI/UiTips/UiSkinUnlockTipsPanel", LoadType.Resources).Hide();
            EventControl.AddListener<int>(this, "Skin_Unlock", SkinUnlock);
        }

        private void SkinUnlock(int skinId)
        {
            Singleton<SDKManager>.Instance.EventID(70000);
            _unLockSkinBuffer.Add(skinId);

            // Only an event that finds the queue otherwise empty starts playback. If skins 3 and 5
            // unlock together, 3 plays while 5 waits, and 3's callback removes 3 and then plays 5.
            if (isCanPlay && _unLockSkinBuffer.Count==1)
            {
                UnLockSkinTips(_unLockSkinBuffer[0]);
            }
        }

        /// <summary>
        /// 显示已解锁皮肤
        /// </summary>
        /// <param name="skinId"></param>
        public void UnLockSkinTips(int skinId)
        {
            isCanPlay = false;
            GetChildPanel<UiSkinUnlockTipsPanel>().ShowSkinUnLockTips(skinId, () =>
            {
                isCanPlay = true;
                // Remove deletes only the first matching entry, so an id queued twice plays twice.
                _unLockSkinBuffer.Remove(skinId);
                if (_unLockSkinBuffer.Count>0)
                {
                    UnLockSkinTips(_unLockSkinBuffer[0]);
                }
            });
        }
    }
}
