using UnityEngine;

public class Npc : MonoBehaviour {

    public const int NPC_MUSHROOM = 0;
    public const int NPC_SBIRD = 1;
    public const int NPC_SEAL = 2;
    public const int NPC_WOLF = 3;
    public const int NPC_GORILLA = 4;
    public const int NPC_BBIRD = 5;
    public const int NPC_MUMMY = 6;
    public const int NPC_MUMMY_KING = 7;


    /// <summary>
    /// 가만히 있는 상태
    /// </summary>
    public const int OFF_NPC = 0;
    /// <summary>
    /// 등장하는 상태
    /// </summary>
    public const int ON_NPC_START = 1;
    /// <summary>
    /// 움직이는 상태
    /// </summary>
    public const int ON_NPC_MOVE = 2;
    /// <summary>
    /// 공격 상태
    /// </summary>
    public const int ON_NPC_ATTACK = 3;
    /// <summary>
    /// 데미지 입음
    /// </summary>
    public const int ON_NPC_DAMAGE = 4;
    /// <summary>
    /// 부딪침
    /// </summary>
    public const int ON_NPC_CRASH = 5;
    /// <summary>
    /// 죽는 상태
    /// </summary>
    public const int ON_NPC_DIE = 6;
    /// <summary>
    /// 방향 = 왼쪽
    /// </summary>
    public const int LEFT = 0;
    /// <summary>
    /// 방향 = 오른쪽
    /// </summary>
    public const int RIGHT = 1;
    /// <summary>
    /// 방향 = 위
    /// </summary>
    public const int UP = 2;
    /// <summary>
    /// 방향 = 아래
    /// </summary>
    public const int DOWN = 3;
    /// <summary>
    /// npc x 벽 사이 사이즈
    /// </summary>
    public const float gapWidth = .15f;
    /// <summary>
    /// npc y 벽 사이 사이즈
    /// </summary>
    public const float gapHeight = .2f;
    /// <summary>
    /// the box a boss moves in
    /// </summary>
    public const float minX = 1f;
    public const float maxX = 1.35f;
    public const float maxHeight = 0.8f;
    /// <summary>
    /// distance between two boss walls
    /// </summary>
    public const float BLOCK_INTERVAL = GRManager.BOSS_BLOCK_GAP * 2;

    #region npc 변수
    public int npcID;
    /// <summary>
    /// 처음 npc 생성될 시작 상태는 어떤 상태인가 OFF_NPC 또는 ON_NPC_MOVE 2가지 있음.
    /// </summary>
    public int stateStart;
    /// <summary>
    /// npc 의 현재 상태
    /// </summary>
    public int state;
    /// <summary>
    /// npc 의 현재 방향
    /// </summary>
    public int direct;
    /// <summary>
    /// npc 의 체력
    /// </summary>
    public int power;
    public GameBoard gameboard;
    public int stateSave = -1;
    #endregion
    /// <summary>
    /// Npc 타입 결정
    /// </summary>
    public void setNpcType(GameBoard board, int type) {
        this.npcID = type;
        this.gameboard = board;
    }

}
