/*
 * Byte-backed item kinds with implicit values 0 to 3, from Avatar to Npc.
 */
namespace MMO.Common
{
	public enum EItemType : byte
    {        
        Avatar,     
        Bullet,
        Drop,       
        Npc,
    }
}
