/*
 * Menu container that creates the player-info and menu child panels from their resource paths on
 * Awake, and shows both again each time it is shown.
 */
using SoulEngine.UI;


namespace BlackHole
{
    public class UIMenuView : UiPanel
    {
        protected override void Awake()
        {
            base.Awake();
            NewChildPanel<UIPlayerInfoPanel>("UI/UiMenu/UIPlayerInfoPanel").Show();
            NewChildPanel<UiMenuPanel>("UI/UiMenu/UiMenuPanel").Show();
        }

        public override void Show()
        {
            base.Show();
            GetChildPanel<UIPlayerInfoPanel>().Show();
            GetChildPanel<UiMenuPanel>().Show();
        }
    }
}
