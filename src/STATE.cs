public class STATE {
	
	public const int SLEEPING = Npc.OFF_NPC;
	public const int COME = Npc.ON_NPC_START;
	public const int MOVING = Npc.ON_NPC_MOVE;
	public const int ATTACKING = Npc.ON_NPC_ATTACK;
	public const int DAMAGE = Npc.ON_NPC_DAMAGE;
	public const int COLLECT = Npc.ON_NPC_CRASH;
	public const int DIE = Npc.ON_NPC_DIE;
}
