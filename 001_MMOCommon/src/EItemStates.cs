/*
 * Item states with implicit int values: Idle 0, Death 1, Hide 2.
 */
namespace MMO.Common
{
	public enum EItemStates
    {
        Idle,
        Death,
		Hide
	}
}
