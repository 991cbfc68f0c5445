public class GConst {
	
	public const string TAG_HERO_BULLET = "herobullet";
	
	public const int BULLET_TYPE_ENEMEY_NPC_MUSHROOM = BulletNpc.BULLET_SEAL;
	public const int BULLET_TYPE_ENEMEY_NPC_SEAL1 = BulletNpc.BULLET_SEAL_UP;
	public const int BULLET_TYPE_ENEMEY_NPC_SEAL2 = BulletNpc.BULLET_SEAL_DOWN;
	public const int BULLET_TYPE_ENEMEY_NPC_WOLF = BulletNpc.BULLET_WOLF;
}
