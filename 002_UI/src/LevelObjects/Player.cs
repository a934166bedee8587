using Core;

namespace LevelObjects
{
    /// <summary>
    /// View of the local player's vehicle; attached to its item it becomes the rules' LocalPlayer.
    /// </summary>
    public class Player : ItemView
    {
        protected override void OnAttachItem()
        {
            if (Game.Instance.Rules != null)
            {
                Game.Instance.Rules.OnCreatePlayer(this);
                Game.Instance.Rules.OnChangePlayerTeam(this, Item.Team);
            }
        }
    }
}
