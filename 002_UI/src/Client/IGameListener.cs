using System.Collections.Generic;

using ExitGames.Client.Photon;
using UnityEngine;

namespace MMO.Client.Unity
{
	/// <summary>
	/// What a NetGame tells the game about its connection, its items and the battle.
	/// </summary>
	public interface IGameListener
	{
		void LogError(NetGame game, string message);

		void OnConnect(NetGame game);
		void OnDisconnect(NetGame game, StatusCode returnCode);

		void OnItemAdded(NetGame game, Item item);
		void OnItemRemoved(NetGame game, Item item);
		void OnSpawnLocalPlayer(NetGame game, Item item, string strPrefabName, Vector3 pos);

		void ShowKillInfo(NetGame game, string killer, string target, bool killerIsAi, bool targetIsAi);
		void OnDeathLocalPlayer();
		void OnGameEnd(int iWinnerTeam, List<PlayerInfo> arPlayersInfo);
	}
}
