using UnityEngine;

/// <summary>
/// マップ（MapObject）に作り込まれた、1ウェーブ分の戦闘エリアの情報: 壁、入口、出現位置、ナビゲーションファイル.
/// </summary>
internal class LevelData : MonoBehaviour
{
	[SerializeField] internal int waveIndex;				// 何ウェーブ目のエリアか（昇順に並べて使う）
	[SerializeField] internal Transform northWall;			// 北端
	[SerializeField] internal Transform southWall;			// 南端
	[SerializeField] internal Transform eastWall;			// 東端
	[SerializeField] internal Transform westWall;			// 西端
	[SerializeField] internal Transform combatZoneEntrance;	// 入口
	[SerializeField] internal Transform playerInitPoint;	// プレイヤーの初期位置
	[SerializeField] internal Transform leaderSpawnPoint;	// ボスの出現位置
	[SerializeField] internal Transform[] spawnPoints = new Transform[0];			// 取り巻きの出現位置
	[SerializeField] internal Transform[] reinforcementPoints = new Transform[0];	// 増援の出現位置
	[SerializeField] internal string navFileName;			// ナビゲーションの経路ファイル
}
